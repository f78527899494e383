/// <summary>
/// Shows one formation monster's status panel on a clip built from the single file listed by
/// getRegistFileNameArray. setMonster shows or hides the panel, and updateMonsParam writes the
/// name, level, HP and MP texts and picks a gauge animation label.
/// </summary>
public class FormationMenuStatus : pumpkin.display.MovieClip
{
	private MonsterFormation		_mons;
	public MonsterFormation			m_mons{get{return this._mons;}}
	private pumpkin.display.MovieClip	_mcStatus;
	private pumpkin.text.TextField	_textName;
	private pumpkin.text.TextField	_textLV;
	private pumpkin.text.TextField	_textHP;
	private pumpkin.text.TextField	_textMP;
	private pumpkin.text.TextField	_textHPMax;
	private pumpkin.text.TextField	_textMPMax;
	
	public FormationMenuStatus()
	{
		// The clip comes from the first and only entry of getRegistFileNameArray.
		this._mcStatus = ResourceManager.getInstance().createResource("StatusMc", getRegistFileNameArray()[ 0 ] as System.String );
		
		this._textName		= this._mcStatus.getChildByTree("MonsterNameMC.TextDt") as pumpkin.text.TextField;
		this._textLV		= this._mcStatus.getChildByTree("Lv.LvDt") as pumpkin.text.TextField;
		this._textHP		= this._mcStatus.getChildByTree("HP.HPDt") as pumpkin.text.TextField;
		this._textHPMax		= this._mcStatus.getChildByTree("HP.maxHPDt") as pumpkin.text.TextField;
		this._textMP		= this._mcStatus.getChildByTree("MP.MpDt") as pumpkin.text.TextField;
		this._textMPMax		= this._mcStatus.getChildByTree("MP.maxMpDt") as pumpkin.text.TextField;
		
		this.addChild( this._mcStatus );
	}
	
	public static System.Collections.ArrayList getRegistFileNameArray()
	{
		return new System.Collections.ArrayList
		(
			new string[]{
			"main/UI_monster_gauge.swf"
			}
		);
	}
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	public void release()
	{
		// Only the monster reference is cleared; the status clip stays a child.
		this._mons = null;
	}
	
	/// <summary>
	/// モンスターのセット
	/// </summary>
	/// <param name="monster">モンスター</param>
	public void setMonster( MonsterFormation monster )
	{

		// A null monster hides the panel and leaves no monster to update.
		if( monster != null )
		{
			
			this._mons = monster;
			this.updateMonsParam();
			this.visible = true;
		}
		else
		{
			this._mons = null;
			this.visible = false;
		}
	}
	
	/// <summary>
	/// モンスターのステータスの更新
	/// </summary>
	public void updateMonsParam()
	{
		// Does nothing when no monster is set.
		if( this._mons != null )
		{
			TextControl.setText( this._textName, this._mons.m_profMons.m_nick, false, true );
			TextControl.setText( this._textLV, AScomp.toString( this._mons.m_profMons.m_level ), false, true );
			TextControl.setText( this._textHP, AScomp.toString( this._mons.m_profMons.m_nowHp ), false, true );
			TextControl.setText( this._textMP, AScomp.toString( this._mons.m_profMons.m_nowMp ), false, true );
			TextControl.setText( this._textHPMax, AScomp.toString( this._mons.m_profMons.m_totalHp ), false, true );
			TextControl.setText( this._textMPMax, AScomp.toString( this._mons.m_profMons.m_totalMp ), false, true );
		
			// A dead monster shows the condition text with id 489, and a living one hides it.
			if( this._mons.m_profMons.m_bDead )
			{
				TextControl.setIdText( this._mcStatus.getChildByTree("conditionMc.TextDt"), 489, false, true );
				this._mcStatus.getChildByName("conditionMc").visible = true;
			}
			else
			{
				this._mcStatus.getChildByName("conditionMc").visible = false;
			}
			
			// オンプはOFF設定
			if( this._mcStatus.getChildByName("onpuNumMc") != null )
			{
				this._mcStatus.getChildByName("onpuNumMc").visible = false;
			}
			
			// HPゲージアニメ設定
			if( this._mons.m_profMons.m_bDead )
			{
				ZnUtils.StopLabel(this._mcStatus, "damage2");
			}
			else if( MonsterCommon.calcHpCaution( this._mons.m_profMons.m_nowHp, this._mons.m_profMons.m_totalHp ) >= 3 )
			{
				ZnUtils.StopLabel(this._mcStatus, "damage1");
			}
			else
			{
				ZnUtils.StopLabel(this._mcStatus, "normal");
			}
		}
	}
}
