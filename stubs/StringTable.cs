// 替身：构建时隐藏的字符串表。这里不解码任何字符串，GetString 只把编号本身原样返回，
// 因此不与任何库名相符。
namespace EmbeddedData
{
    /// <summary>
    /// 隐藏字符串表的替身
    /// </summary>
    internal static class StringTable
    {
        public static string GetString(int id)
        {
            return id.ToString();
        }
    }
}
