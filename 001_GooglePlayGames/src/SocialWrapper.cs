/*
 * Wraps Unity's Social API on the Google Play Games platform as a lazily created singleton. Init
 * activates the platform, Authenticate signs in, and achievements are reported one at a time.
 * ReportAchievementList walks a cloned list through ReportAchievement, and each completion
 * callback starts the next request. The manage ids of the successful reports then go to the game
 * server before the caller is called back. Authenticate and ReportAchievement share the
 * _cbResultFunc slot, so only one of them should be pending at a time.
 */
using System.Collections;

public class SocialWrapper {
	private ArrayList _aAchievements;
	private ArrayList _aReportAchievements;
	private ArrayList _aErrorAchievements;
	private int _requestNum;
	private ZnCallback.DefaultCallback _cbFunc;
	private ZnCallback.BoolCallback _cbResultFunc;
	
	public SocialWrapper()
	{
		this._aAchievements = new ArrayList();
		this._aReportAchievements = new ArrayList();
		this._aErrorAchievements = new ArrayList();
	}
	
	private static SocialWrapper _inscance = null;
	public static SocialWrapper getInstance(){
		if(_inscance == null){
			_inscance = new SocialWrapper();
		}
		return _inscance;
	}

	public ArrayList m_aErrorAchievements
	{
		// Returns a shallow copy, which holds the NewAchievement objects whose report failed in
		// the last ReportAchievementList run.
		get{return this._aErrorAchievements.Clone() as ArrayList;}
	}
	
	public bool isAuthenticated
	{
		get{return UnityEngine.Social.localUser.authenticated;}
	}
	
	/// <summary>
	/// Must run before Authenticate, AuthenticateSilent and SignOut, which cast Social.Active to
	/// PlayGamesPlatform.
	/// </summary>
	public void Init()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	public void Authenticate(ZnCallback.BoolCallback cbFunc = null)
	{
		this._cbResultFunc = cbFunc;
		(UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).Authenticate(this._cbAuthenticated, false);
	}
	
	private void _cbAuthenticated(bool success)
	{
		if(this._cbResultFunc != null){
			this._cbResultFunc(success);
		}
		// Clears the slot after the call, so a later result does not reach an old caller.
		this._cbResultFunc = null;
	}
	
	public void AuthenticateSilent()
	{
		(UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).Authenticate(null, true);
	}
	
	public void SignOut()
	{
		(UnityEngine.Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
	}
	
	public void ReportAchievementList(ArrayList aAchievement, ZnCallback.DefaultCallback cbFunc = null)
	{
		// Both result lists are reset first, so m_aErrorAchievements is empty after an early exit.
		// An unauthenticated user, a null list or an empty list calls cbFunc at once.
		this._aReportAchievements = new ArrayList();
		this._aErrorAchievements = new ArrayList();
		
		if(this.isAuthenticated == false || aAchievement == null || aAchievement.Count == 0){
			if(cbFunc != null){
				cbFunc();
			}
			return;
		}
		
		this._aAchievements = aAchievement.Clone() as ArrayList;
		this._cbFunc = cbFunc;
		this._requestNum = 0;
		this.ReportAchievement(AScomp.toString((this._aAchievements[this._requestNum] as NewAchievement).m_achievementId), this._cbReportAchievementList);
	}
	
	/// <summary>
	/// Runs once per achievement. It records a success by manage id or a failure by object, then
	/// advances the index. It then reports the next achievement, finishes at once if nothing
	/// succeeded, or sends the ids to the server. For example, with three achievements where only
	/// the second succeeds, the server receives one id and the error list holds two.
	/// </summary>
	private void _cbReportAchievementList(bool success)
	{
		if(success){
			this._aReportAchievements.Add(AScomp.toInt((this._aAchievements[this._requestNum] as NewAchievement).m_manageId));
		}
		else{
			this._aErrorAchievements.Add(this._aAchievements[this._requestNum] as NewAchievement);
		}
		
		this._requestNum++;
		
		if(_requestNum < _aAchievements.Count){
			this.ReportAchievement(AScomp.toString((this._aAchievements[this._requestNum] as NewAchievement).m_achievementId), this._cbReportAchievementList);
		}
		else if(this._aReportAchievements.Count == 0){
			if(this._cbFunc != null){
				this._cbFunc();
			}
			this._cbFunc = null;
		}
		else{
			NetMediator.getInstance().request(new NetTaskAchievementSend(this._cbAchievementSend, this._aReportAchievements));
		}
	}
	
	public void ReportAchievement(string id, ZnCallback.BoolCallback cbFunc = null)
	{
		// Fails through the callback rather than returning silently, so a list run still advances
		// past an empty id.
		if(this.isAuthenticated == false || id == null || id.Length == 0){
			if(cbFunc != null){
				cbFunc(false);
			}
			return;
		} 
		
		this._cbResultFunc = cbFunc;
		// Reports 100 percent progress, which completes the achievement.
		UnityEngine.Social.ReportProgress(id, 100, this._cbReported);
	}
	
	private void _cbReported(bool success)
	{
		// The callback is taken out before it is invoked, because _cbReportAchievementList calls
		// ReportAchievement again, which stores the next callback in this same slot.
		ZnCallback.BoolCallback cbFunc = this._cbResultFunc;
		this._cbResultFunc = null;
		if(cbFunc != null){
			cbFunc(success);
		}
	}
	
	/// <summary>
	/// The server result is not inspected; the caller is notified either way.
	/// </summary>
	private void _cbAchievementSend(NetResult res)
	{		
		if(this._cbFunc != null){
			this._cbFunc();
		}
		this._cbFunc = null;
	}
	
	public void showAchievements()
	{
		UnityEngine.Social.ShowAchievementsUI();
	}

}
