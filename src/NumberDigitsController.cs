using ScottGarland;

/// <summary>
/// Short display of big numbers: up to 999 as is, then three significant digits (truncated) and
/// a unit per thousand: K, M, B, T, then aa, ab, ... For example 1234 gives "1.23K" and 123456789
/// gives "123M".
/// </summary>
public static class NumberDigitsController
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    public static string GainShowNumbers(BigInteger value)
    {
        var digits = value.ToString();
        if (digits.Length <= 3 || digits[0] == '-')
        {
            return digits;
        }
        var group = (digits.Length - 1) / 3;
        var head = digits.Length - group * 3;
        var number = head == 3 ? digits.Substring(0, 3) : digits.Substring(0, head) + "." + digits.Substring(head, 3 - head);
        return number + Unit(group);
    }

    private static string Unit(int group)
    {
        if (group < units.Length)
        {
            return units[group];
        }
        var index = group - units.Length;
        return new string(new[] { (char)('a' + index / 26 % 26), (char)('a' + index % 26) });
    }
}
