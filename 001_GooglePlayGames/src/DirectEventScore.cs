/*
 * Plays an event result score panel as a queue of entries animated one at a time. Given a non-null
 * score, the constructor shows the panel and queues: the points heading, base score, bonus
 * heading, one row per bonus in clips bonus1Mc, bonus2Mc and so on, the total and, for a new
 * record, a caption. Each control() call advances only the head entry; when that entry reports it
 * is done, it is forced to its final value and removed, and m_bEnd turns true once the queue is
 * empty. forceEnd() snaps every entry still queued to its final state without removing any.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;

public class DirectEventScore
{
	/// <summary>
	/// control() returns true while the entry still needs frames; forceEnd() puts it in its final
	/// state.
	/// </summary>
	private interface IDirectScore
	{
		bool control();
		void forceEnd();
	}

	private class DirectScore : IDirectScore
	{
		private TextField _titleDt;
		private string _title;
		private TextField _colonDt;
		private string _colon;
		private TextField _pointDt;
		private string _pointSign;
		private float _point;
		private bool _bPointIsNumber;
		private bool _bForceDispNashi;
		private int _animFrame;
		private int _maxAnimFrame;

		public DirectScore(
			TextField titleDt, string title,
			TextField colonDt, string colon,
			TextField pointDt, string pointSign, float point, bool bPointIsNumber, bool bForceDispNashi,
			int animFrame
		)
		{
			_titleDt = titleDt;
			_title = title;
			_colonDt = colonDt;
			_colon = colon;
			_pointDt = pointDt;
			_pointSign = pointSign;
			_point = point;
			_bPointIsNumber = bPointIsNumber;
			_bForceDispNashi = bForceDispNashi;
			_maxAnimFrame = _animFrame = animFrame;
		}

		/// <summary>
		/// Counts _animFrame down and interpolates the point from 0 up to _point as it goes from
		/// the start value to 0. Title and colon are nulled after the first update, so they are
		/// written once and later frames only rewrite the point. Entries built with animFrame 0,
		/// the headings, finish on the first call that advances a frame.
		/// </summary>
		public bool control()
		{
			_animFrame -= ASutil.GetProgressFrame();
			var curPoint = Interpolate.GetF(_maxAnimFrame, 0, 0, _point, 0, _animFrame);
			_update(curPoint);

			_titleDt = null;
			_colonDt = null;

			return 0 <= _animFrame;
		}

		public void forceEnd()
		{
			// Writes the exact final point; if control never ran, title and colon are written too.
			_update(_point);
		}

		private void _update(float point)
		{
			if( _titleDt != null ) {
				TextControl.setText(_titleDt, ZnUtils.str2zenkaku(_title));
			}
			if( _colonDt != null ) {
				TextControl.setText(_colonDt, ZnUtils.str2zenkaku(_colon));
			}
			if( _pointDt != null ) {
				var newPointStr = string.Empty;
				// An empty sign becomes a space before conversion, so the text always starts with
				// a sign.
				var newPointSign = string.IsNullOrEmpty(_pointSign) ? " " : _pointSign;

				if( _bPointIsNumber ) {
					// bNumber keeps one decimal, e.g. 1.8 as "1.8"; otherwise the value is
					// truncated, e.g. 3495.7 as "3495".
					newPointStr = string.Format("{0:0.0}", point);
				}
				else {
					newPointStr = ((int)point).ToString();
				}

				newPointSign = ZnUtils.str2zenkaku(newPointSign);
				newPointStr = ZnUtils.str2zenkaku(newPointStr);

				// Replaces both sign and number with message 882.
				if( _bForceDispNashi ) {
					newPointSign = ZnUtils.str2zenkaku(" ");
					newPointStr = MessageManager.getInstance().getMessage(882);
				}

				TextControl.setText(_pointDt, string.Format("{0}{1}", newPointSign, newPointStr));

				// Plays on every update that writes a point, so once per animation frame.
				AsSoundManager.getInstance().playSe(32, 1.0f, 0, 0);
			}
		}
	}

	/// <summary>
	/// The caption is hidden on creation and shown when its first control call plays "start"; it
	/// stays active until the clip's label reads "end". forceEnd only stops at "end" without making
	/// it visible.
	/// </summary>
	private class DirectMaxScore : IDirectScore
	{
		private MovieClip _mc;
		private bool bPlayed;

		public DirectMaxScore(MovieClip mc)
		{
			_mc = mc;
			_mc.visible = false;
		}

		public bool control()
		{
			if( !bPlayed ) {
				_mc.visible = true;
				ZnUtils.playLabel(_mc, "start");
				bPlayed = true;
			}

			return _mc.currentLabel != "end";
		}

		public void forceEnd()
		{
			ZnUtils.StopLabel(_mc, "end");
		}
	}

	/// <summary>
	/// Also true for a disabled panel, whose queue stays empty.
	/// </summary>
	public bool m_bEnd	{ get{ return _directScoreList.Count <= 0; } }
	public bool m_bEnable { get; private set; }

	private List<IDirectScore> _directScoreList = new List<IDirectScore>();

	public DirectEventScore(MovieClip eventResultMc, ProfileJourneyResult.EventParadeScore eventParadeScore)
	{
		// m_bEnable is still false here, so the panel stays hidden when no score is given.
		eventResultMc.visible = m_bEnable;

		if( eventParadeScore == null ) {
			return;
		}

		m_bEnable = true;
		eventResultMc.visible = m_bEnable;

		var ANIM_FRAME = ASutil.Calc15FrameRateTo(3);

		//
		//	ポイント
		//
		_directScoreList.Add(new DirectScore(
			eventResultMc.getChildByTree("basetitleMc.textDt") as TextField,
			MessageManager.getInstance().getMessage(2391),
			null, string.Empty,
			null, string.Empty, 0, false, false,
			0
		));

		//	基礎点 : 2300点
		_directScoreList.Add(new DirectScore(
			eventResultMc.getChildByTree("baseMc.titleDt") as TextField,
			eventParadeScore.m_baseScore.title,
			eventResultMc.getChildByTree("baseMc.colonDt") as TextField,
			":",
			eventResultMc.getChildByTree("baseMc.pointDt") as TextField,
			eventParadeScore.m_baseScore.sign,
			eventParadeScore.m_baseScore.socre,
			eventParadeScore.m_baseScore.bNumber,
			eventParadeScore.m_baseScore.bDispScoreNashi,
			ANIM_FRAME
		));

		//	ボーナス
		_directScoreList.Add(new DirectScore(
			eventResultMc.getChildByTree("bonusTitleMc.textDt") as TextField,
			MessageManager.getInstance().getMessage(2392),
			null, string.Empty,
			null, string.Empty, 0, false, false,
			0
		));

		//	秒数ボーナス : 1.8秒 × 3495 点
		var index = 1;
		// The lambda increments index after each row, so the rows go to bonus1Mc, bonus2Mc, and so
		// on, in list order.
		eventParadeScore.m_bonusScoreList.ForEach(a => {
			_directScoreList.Add(new DirectScore(
				eventResultMc.getChildByTree("bonus" + index + "Mc.titleDt") as TextField,
				a.title,
				eventResultMc.getChildByTree("bonus" + index + "Mc.colonDt") as TextField,
				":",
				eventResultMc.getChildByTree("bonus" + index + "Mc.pointDt") as TextField,
				a.sign,
				a.socre,
				a.bNumber,
				a.bDispScoreNashi,
				ANIM_FRAME
			));

			index++;
		});

		//	合計
		_directScoreList.Add(new DirectScore(
			eventResultMc.getChildByTree("totalMc.titleDt") as TextField,
			eventParadeScore.m_totalScore.title,
			eventResultMc.getChildByTree("totalMc.colonDt") as TextField,
			":",
			eventResultMc.getChildByTree("totalMc.pointDt") as TextField,
			eventParadeScore.m_totalScore.sign,
			eventParadeScore.m_totalScore.socre,
			eventParadeScore.m_totalScore.bNumber,
			eventParadeScore.m_totalScore.bDispScoreNashi,
			ANIM_FRAME
		));

		if( eventParadeScore.m_bNewRecord ) {
			_directScoreList.Add(new DirectMaxScore(eventResultMc.getChildByTree("updateCaptionMc") as MovieClip));
		}
	}

	public void control()
	{
		// Only the head runs; forceEnd sets the exact final value before removal, and the next
		// entry starts on the following call.
		if( 0 < _directScoreList.Count && !_directScoreList[0].control() ) {
			_directScoreList[0].forceEnd();
			_directScoreList.RemoveAt(0);
		}
	}

	public void forceEnd()
	{
		_directScoreList.ForEach(a=>{
			a.forceEnd();
		});
	}
}
