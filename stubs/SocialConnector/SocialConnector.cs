// Plain stand-in for the SocialConnector plug-in (the phone's share sheet): it prints what the share
// sheet would be given.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            System.Console.WriteLine("[share] " + text + " | " + url + " | " + textureUrl);
        }
    }
}
