/// <summary>
/// 字符串转数字, 同 common.get_int / common.get_float
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// Called as text.get_int(); a null string still gets here, since extension calls never check
    /// the receiver.
    /// </summary>
    public static int get_int(this string str_value)
    {
        return common.get_int(str_value);
    }

    /// <summary>
    /// Same as get_int: the string goes straight to common.get_float, null included.
    /// </summary>
    public static float get_float(this string str_value)
    {
        return common.get_float(str_value);
    }
}
