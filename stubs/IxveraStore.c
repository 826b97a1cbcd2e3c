/*
 * Stand-in for the native CryptoGraphy.IxveraStore.dll, which is not to be had.
 * It holds a stand-in key of its own, not the product's key: blobs made under it
 * do not decrypt under the product, nor the product's under it.
 */
#include <string.h>

static const unsigned char mStandInKey[32] =
{
    0x53, 0x74, 0x61, 0x6e, 0x64, 0x2d, 0x69, 0x6e, 0x20, 0x6b, 0x65, 0x79, 0x20, 0x6f, 0x6e, 0x6c,
    0x79, 0x3a, 0x20, 0x6e, 0x6f, 0x74, 0x20, 0x74, 0x68, 0x65, 0x20, 0x72, 0x65, 0x61, 0x6c, 0x21
};

int GetCodeKeySize(int *size)
{
    *size = (int)sizeof(mStandInKey);
    return 0;
}

int GetCodeKey(unsigned char *buffer, int *size)
{
    memcpy(buffer, mStandInKey, sizeof(mStandInKey));
    *size = (int)sizeof(mStandInKey);
    return 0;
}
