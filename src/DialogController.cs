/// <summary>
/// Ids of the dialog windows, for UIWindow.GetWindow.
/// </summary>
public static class DialogController
{
    public const int TUTORIAL_CLICK = 1;
}
