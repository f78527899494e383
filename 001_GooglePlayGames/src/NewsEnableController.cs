/// <summary>
/// NEWSの表示設定
/// </summary>
public sealed class NewsEnableController {

	/// <summary>
	/// Tracks whether this controller has turned news display off; it starts true, so the first
	/// call that takes effect is enableNews(false).
	/// </summary>
	private bool	_bNewsEnable = true;
	#region Public Functions --------------------------------------------------
	public				NewsEnableController() {}


	/// <summary>
	/// Only a change of state reaches NewsManager, so repeated calls with the same value never move
	/// the shared display counter twice; false followed by true returns it to its earlier value.
	/// </summary>
	public void			enableNews( bool bEnable ) {
		if (bEnable) {
			if (!_bNewsEnable) {
				NewsManager.getInstance().displayEnable(true);
				_bNewsEnable = true;
			}
		} else {
			if (_bNewsEnable) {
				NewsManager.getInstance().displayEnable(false);
				_bNewsEnable = false;
			}
		}
	}
	#endregion Public Functions -----------------------------------------------
}
