/// <summary>
/// Keeps one shared, lazily created object that only records the selected language as an enum
/// value, readable and writable through CurrentType.
/// </summary>
public class LanguageManagement{

    private static LanguageManagement instance;

    public static LanguageManagement Instance
    {
        get
        {
            if(instance ==null)
            {

                // Created on first access to Instance; later reads return the same object.
                instance = new LanguageManagement();

            }

            return instance;
        }

    }
    public enum LanguageType
    { 
        SimplifiedChinese,
        TraditionalChinese,
        English,

    }

    /// <summary>
    /// Starts as SimplifiedChinese, since an unset enum field holds zero, its first member.
    /// </summary>
    private LanguageType currentType;

    public LanguageType CurrentType
    {
        get
        {
            return currentType;
        }
        set
        {
            // Stores any value unchecked, including integers cast to LanguageType outside the
            // three members.
            currentType = value;
        }
    }


}
