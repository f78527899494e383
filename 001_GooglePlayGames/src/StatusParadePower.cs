/*
 * Shows a power total, the sum of HP and attack over monsters, as an MCNumeric counter in a
 * paradePowerMc clip placed at pos. While m_bFormation is false, control() recomputes the total
 * from profile monsters flagged m_bCarriageParty and animates any change. While it is true, that
 * polling is skipped and updateFormation() sets the total from a formation list. control() also
 * steps the counter, so it has to run every frame.
 */
using pumpkin.display;
using System.Collections;
using static ZnCallback;
using pumpkin.geom;

public class StatusParadePower
{
    /// <summary>
    /// Frames over which the counter moves from the old total to the new one.
    /// </summary>
    const int _ANIM_FRAME = 3;

    MovieClip		_mc;
    MCNumeric _counter = null;

    /// <summary>
    /// Last target total, used as the start value of the next animation.
    /// </summary>
    protected int		_pow;

    /// <summary>
    /// When true, control() stops reading the profile so totals set through updateFormation() are
    /// not overwritten.
    /// </summary>
    private bool _bFormation = false;

    public StatusParadePower(DisplayObjectContainer parent, AsPoint pos)
	{
		_mc = ResourceManager.getInstance().createResource("paradePowerMc", StatusBar.m_swfPath);
        _mc.x = pos.x;
        _mc.y = pos.y;
        parent.addChild(_mc);

        _pow = _getParadePower();
        // The counter starts at the current total, with no animation.
        _counter = new MCNumeric(_mc, _pow, false, 0);
    }

    //---------------------------------------------------
    public bool m_bFormation { get { return _bFormation;} set { _bFormation = value; } }
    /// アニメフラグ取得
    public bool m_bAnime { get { return (_counter != null) ? _counter.m_bAnime : false; } }
    //************************************************************************
    //!
    //!	@brief		解放処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
	{
        ZnUtils.removeParent(_mc);
        // Clearing _counter makes m_bAnime return false and control() skip stepping.
        _mc = null;
        _counter = null;
    }
    //************************************************************************
    //!
    //!	@brief		毎フレーム制御　
    //!                 アニメーション制御
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void control()
	{
        if(_bFormation == false)
        {
            // Polling the profile each frame picks up party changes without any call from outside.
            int pow = _getParadePower();
            if(pow != _pow)
            {
                _updateFrameAnim(_pow, pow);
                _pow = pow;
            }
        }

        if(_counter != null)
        {
            _counter.control();
        }
    }

    //-------------------------------------------------
    /// パレードパワー取得
    private int _getParadePower()
    {
        // Example: party monsters with HP 1200/attack 300 and HP 800/attack 500 give 1500 + 1300 =
        // 2800; no party monsters give 0.
        int ret = 0;

        foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList)
        {
            if (monster.m_bCarriageParty)
            {
                ret += _getPower(monster);
            }
        }
        return ret;
    }
    //************************************************************************
    //!
    //!	@brief		パレードパワー取得
    //!
    //!	@param[in]	prof	プロフィールデータ
    //!
    //!	@retval		パレードパワー
    //!
    //************************************************************************
    protected int _getPower(ProfileMonster prof)
    {
        // Power of one monster is its total HP plus total attack.
        return prof.m_totalHp + prof.m_totalAtk;
    }
    //************************************************************************
    //!
    //!	@brief		編成時パレードパワー更新
    //!
    //!	@param[in]	aMonsFormation	編成画面キャラクターデータ
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void updateFormation(ArrayList aMonsFormation)
    {
        int pow = 0;
        // Every entry counts, with no party flag check; entries must be MonsterFormation, or the
        // foreach cast throws InvalidCastException, and an empty list gives 0.
        foreach (MonsterFormation formation in aMonsFormation)
        {
            pow += _getPower(formation.m_profMons);
        }

        _updateFrameAnim(_pow, pow);
        _pow = pow;
    }
    //************************************************************************
    //!
    //!	@brief		アニメーション更新
    //!
    //!	@param[in]	startPow	開始値
    //!     
    //!	@param[in]	endPow		終了値
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    protected void _updateFrameAnim(int startPow, int endPow)
    {
        // An equal value leaves any running animation alone.
        if (startPow == endPow) return;

        // The new animation starts from startPow, the previously stored target.
        _counter.ResetAnimation();
        _counter.AddAnimation(startPow, endPow, _ANIM_FRAME);
    }

}
