/// <summary>
/// Plural forms: a translation holding several forms separated by '|' gives the one the count
/// takes (two forms: one / many; three: the Slavic one / few / many). A translation without '|' is
/// used for every count.
/// </summary>
public static class LocalizationUtils
{
    public static string GetPluralized(string key, string sheet, int count)
    {
        string[] forms = Language.Get(key, sheet).Split('|');
        return forms[GetPluralFormIndex(forms.Length, count)];
    }

    private static int GetPluralFormIndex(int formsCount, int count)
    {
        int n = System.Math.Abs(count);
        switch (formsCount)
        {
            case 1:
                return 0;
            case 2:
                return n == 1 ? 0 : 1;
            default:
                if (n % 10 == 1 && n % 100 != 11)
                {
                    return 0;
                }
                if (n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 12 || n % 100 > 14))
                {
                    return 1;
                }
                return 2;
        }
    }
}
