// Missing from the first commit: byte[].DeSerialize<T>(), the extension form of DataZip.DeSerialize that ProcessMine calls.
using Define;

public static class DataZipExtension
{
    public static T DeSerialize<T>(this byte[] bytes)
    {
        return DataZip.DeSerialize<T>(bytes);
    }
}
