namespace Outlook_Reporter.Common
{
    /// <summary>
    /// Texts that the forms show to the user.
    /// </summary>
    public static class MessageClass
    {
        public const string APPTITLE = "Outlook Reporter";
        public const string Camcel_Previous = "Do you want to close Outlook Reporter?";
    }
}
