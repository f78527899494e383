/// <summary>
/// 探索結果 スーパークラス
/// </summary>
public class ExpeditionResultBase{
	/***********************************************************/
	// 変数
	/***********************************************************/
	protected InStayOutClip _inStayOut;




	public ExpeditionResultBase(){
	}


	/// <summary>
	/// Subclasses call this last in their own release; it releases the shared in/stay/out clip only
	/// if the field is still set.
	/// </summary>
	public virtual void release(){
		if( this._inStayOut!=null ) this._inStayOut.release();
	}

	/**
	 * 制御 コントローラー
	 */
	public virtual void control(){
	}

	public virtual bool isEnd(){
		return false;
	}

}
