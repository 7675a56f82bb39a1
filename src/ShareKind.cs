/// <summary>
/// Two share kinds: text is 0 and picture is 1.
/// </summary>
public enum ShareKind
{
    SHARE_TEXT = 0,
    SHARE_PICTURE,
};
