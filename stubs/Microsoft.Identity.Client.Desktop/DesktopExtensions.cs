// Stand-in for WithWindowsEmbeddedBrowserSupport() of Microsoft.Identity.Client.Desktop (not served).
// On .NET Framework MSAL already has its embedded browser, so the builder is returned as it is.
namespace Microsoft.Identity.Client.Desktop
{
    public static class DesktopExtensions
    {
        public static PublicClientApplicationBuilder WithWindowsEmbeddedBrowserSupport(this PublicClientApplicationBuilder pBuilder)
        {
            return pBuilder;
        }
    }
}
