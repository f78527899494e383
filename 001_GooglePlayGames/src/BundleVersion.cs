/// <summary>
/// Returns AndroidBundleVersion.GetAppVersionName() as the client version string.
/// </summary>
public class BundleVersion{
	public BundleVersion(){}
	public static string getClientVersion(){
		string str=string.Empty;
		str=AndroidBundleVersion.GetAppVersionName();
		return str;
	}
}
