namespace EvdeLio.PipeJson
{
    /// <summary>
    /// 管道端点序号，传给 PipeBase.GetEndPoint / GetElev（即曲线端点 0、1）
    /// </summary>
    public static class PipeEndPoint
    {
        public const int START = 0;
        public const int END = 1;
    }
}
