namespace TouchScreenProfiles
{
    /// <summary>
    /// Names of Windows' immersive colour types, as GetImmersiveColorTypeFromName takes them.
    /// </summary>
    public enum ImmersiveColors
    {
        ImmersiveStartSelectionBackground
    }
}
