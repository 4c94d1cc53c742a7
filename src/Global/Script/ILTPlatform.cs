/// <summary>
/// Platform contract for initialising, opening the market and checking whether a package is
/// installed.
/// </summary>
internal interface ILTPlatform
{
	void Init ();
	void GoToMarket ();
	bool CheckInstalled( string packageName );
}
