[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestAssembly
{
	/// <summary>
	/// LTProgress's type initializer asks for the Google Play sign-in service, as the boot scene registers it before
	/// anything reads the progress; register it once for the whole run, so that no test order poisons LTProgress.
	/// </summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterTheSignInService()
	{
		global::Server.Remote.Services.Register(new ZenriVik.Server.Auth.GooglePlayAuthenticationService());
	}
}
