// Missing from the first commit: the languages of the language tables; each is a column after the key.
public enum LanguageType
{
    CN,
    EN
}
