namespace Draravo.Net
{
    /// <summary>
    /// 数据加密接口引用
    /// </summary>
    public delegate string RequestEncrypt(string data);
    /// <summary>
    /// 接受网络数据回调
    /// </summary>
    public delegate void HttpComplectedCallback(byte[] data);
}
