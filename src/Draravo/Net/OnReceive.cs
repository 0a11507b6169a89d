/*
 * Callback for received bytes. The array is passed by ref, so a handler can replace the caller's
 * array.
 */
namespace Draravo.Net
{
    public delegate void OnReceive(int read, ref byte[] data);
}
