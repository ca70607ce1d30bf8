/// <summary>
/// Data holder pairing a state code string with a value string.
/// </summary>
public class ConfirmedUserMsg
{
    public string stateCode;

    public string value;
}
