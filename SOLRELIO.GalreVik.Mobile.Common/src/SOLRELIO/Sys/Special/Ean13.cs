namespace SOLRELIO.Sys.Special;

public static class Ean13
{
    /// <summary>
    /// True for 13 digits whose last digit is the EAN-13 check digit of the first twelve.
    /// </summary>
    public static bool IsValidEan13(string code)
    {
        if (code == null || code.Length != 13 || !code.All(char.IsAsciiDigit))
            return false;
        int sum = 0;
        // From the left, odd positions weigh 1 and even positions weigh 3.
        for (int i = 0; i < 12; i++)
            sum += (code[i] - '0') * (i % 2 == 0 ? 1 : 3);
        int checkDigit = (10 - sum % 10) % 10;
        return code[12] - '0' == checkDigit;
    }
}
