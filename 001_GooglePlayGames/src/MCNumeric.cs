/*
 * Displays an integer with digit MovieClips named n0, n1 and so on under a parent clip. SetNumeric
 * redraws only when the value changes, picking each slot's frame (digit + 1) and position by
 * alignment mode, then its visibility by the zero rule. AddAnimation queues count-up animations,
 * and each control() call advances the first one by a frame and shows its value; m_bAnime reports
 * whether any remain.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class MCNumeric {
	public const int DEF_MAX_DECIMAL	= 12;
	
	public const int	DEF_ALIGN_NONE		= 0;
	public const int	DEF_ALIGN_CENTER	= 1;
	public const int	DEF_ALIGN_LEFT		= 2;
	
	public const int	DEF_SHOW_ZERO		= 0;			///<　ゼロを見せる
	public const int	DEF_HIDE_ZERO		= 1;			///<　ゼロを見せない
	public const int	DEF_SHOW_PLUS		= 2;
	public const int	DEF_SHOW_2ZERO		= 3;			///<　「０」を２桁表示
	
	
	private MovieClip _mcNumeric;
	private int _alignmentType;
	private int _zeroShowType;
	private long _numeric = -1;
	private ArrayList _aNumeric = new ArrayList();
	private ArrayList _aPoint = new ArrayList();
	private Rectangle _rectSize = new Rectangle();
	private AsPoint _vCenter = new AsPoint();
	private AsPoint _vSize = new AsPoint();
	private ArrayList _aAnimation = new ArrayList();
	private string _numberLabel;
	
	public MCNumeric(DisplayObject mcNumeric, int num = 0, bool bZero = true, int sAlign = DEF_ALIGN_NONE, string numberLabel = null) {
		_numberLabel = numberLabel;
		
		_mcNumeric = mcNumeric as MovieClip;
		int i = 0;
		// Slots are collected until the first missing name, up to 12.
		for ( ; i < DEF_MAX_DECIMAL; i++) {
			MovieClip mc = _mcNumeric.getChildByName("n" + i.ToString()) as MovieClip;
			if (mc == null) break;
			_aNumeric.Add(mc);
			_aPoint.Add(new AsPoint(mc.x, mc.y));
		}
		
		// Needs at least two slots, since the x extent gives the centre and the spacing is assumed
		// even: slots at x 0, 20 and 40 give centre 20 and spacing 20. With one slot both stay 0.
		if (_aPoint.Count > 1) {
			_rectSize.left = (_aPoint[0] as AsPoint).v.x;
			_rectSize.right = (_aPoint[0] as AsPoint).v.x;
			for (i = 1; i < _aPoint.Count; i++) {
				AsPoint p = _aPoint[i] as AsPoint;
				if (_rectSize.left > p.x) _rectSize.left = p.x;
				if (_rectSize.right < p.x) _rectSize.right = p.x;
			}
			
			_vCenter.x = _rectSize.left + (_rectSize.width / 2);
			_vSize.x = _rectSize.width / (_aPoint.Count - 1);
		}
		
		if (bZero) SetShowZero(DEF_SHOW_ZERO);
		else SetShowZero(DEF_HIDE_ZERO);
		SetAlign(sAlign);
		
		SetNumeric(num);
	}
	
	public bool m_bAnime { get { return _aAnimation.Count > 0; } }
	
	public MovieClip m_lpMC { get { return _mcNumeric; } }
	
	public long m_numeric { get { return _numeric; } }
	
	public void destruct() {
		_aNumeric = null;
		_aPoint = null;
		_aAnimation = null;
	}
	
	public long GetMaximum() {
		// Three slots give 999.
		return (long)Mathf.Pow(10, _aPoint.Count) - 1;
	}
	
	public void SetAlign( int type ) {
		_alignmentType = type;
	}
	
	public void SetShowZero( int type ) {
		_zeroShowType = type;
		// Resetting the cached value forces the next SetNumeric to redraw even if the number is
		// unchanged.
		_numeric = -1;
	}
	
	public void AddAnimation(int start, int end, int frame ) {
		int num = AScomp.toInt( Mathf.Abs( end - start ) );
		if (num == 0){
			return;
		}
		MCAnimationCountUP item = new MCAnimationCountUP(start, end);
		// The length grows with the digit count of the difference: 0 to 250 with frame 10 runs 30
		// frames.
		frame *= num.ToString().Length;
		item.SetFrame(frame);
		
		_aAnimation.Add(item);
	}
	
	public void ResetAnimation()
	{
		_aAnimation = new ArrayList();
	}
	
	public bool control()
	{
		if (_aAnimation.Count == 0) return false;
		
		MCAnimationCountUP item = _aAnimation[0] as MCAnimationCountUP;
		if (item != null) 
		{
			// A finished animation is shifted off the queue, but its final value is still shown
			// below.
			if (!item.Control())
			{
				AScomp.shift(_aAnimation);
			}
			SetNumeric(item.m_sNumber);
		}
		else
		{
			AScomp.shift(_aAnimation);
		}
		
		return true;
	}
	
	public long GetNumeric() {
		return _numeric;
	}
	
	public void SetNumeric(int num, string columnLabel = null, int sdecimal = -1) {
		long max = GetMaximum();
		// Values above the maximum are clamped, so 1234 shows as 999 with three slots.
		if (num > max) num = AScomp.toInt(GetMaximum());
		int i = 0;
		if (_numeric != num) {
			_numeric = num;
			
			// keta is the number of digits to show, and it also fills the columnLabel format when
			// one is given.
			int keta = (sdecimal == -1) ? num.ToString().Length : sdecimal;
			if (columnLabel != null) {
				ZnUtils.StopLabel( _mcNumeric, Printf.printf(columnLabel, keta) );
			}
			
			switch (_alignmentType) {
			case DEF_ALIGN_NONE:
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					// Digits are written from the ones place upward, so n0 holds the ones digit
					// and unused higher slots show 0.
					int nNumber = num % 10;
					ZnUtils.StopLabel( _aNumeric[i] as MovieClip, nNumber + 1 );
					if( _numberLabel != null ) {
						ZnUtils.StopLabel( (_aNumeric[i] as MovieClip).getChildByName("nam"), _numberLabel );
					}
					num /= 10;
				}
				break;
			case DEF_ALIGN_CENTER:
				// Digits run leftward from a point chosen to keep the number centred: with the
				// slots above, 42 puts the ones digit at 30 and the tens at 10.
				double center = _vCenter.x + (num.ToString().Length - 1) * _vSize.x / 2;
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					MovieClip e = _aNumeric[i] as MovieClip;
					// This visibility is overwritten by the zero rule below.
					if (i < keta) e.visible = true; else e.visible = false;
					e.x = AScomp.toFloat( (center - _vSize.x * i) );
					ZnUtils.StopLabel( _aNumeric[i] as MovieClip, num % 10 + 1 );
					if( _numberLabel != null ) {
						ZnUtils.StopLabel( (_aNumeric[i] as MovieClip).getChildByName("nam"), _numberLabel );
					}
					num /= 10;
				}
				break;
			case DEF_ALIGN_LEFT:
				// When _numberLabel is set, the highest slot shows that label and holds no digit.
				// The ones digit goes in the next slot down, higher digits fill downward and
				// leftover low slots are hidden.
				int count = _aNumeric.Count - 1;
				if( _numberLabel != null ) {
					ZnUtils.StopLabel( _aNumeric[count] as DisplayObject, _numberLabel );
					count--;
				}
				string strNum = num.ToString();
				i = 0;
				for ( ; i < strNum.Length && count >= 0; i++) {
					MovieClip e = _aNumeric[count] as MovieClip;
					e.visible = true;
					int inum = AScomp.toInt( AScomp.charAt( strNum, strNum.Length - i - 1 ) );
					ZnUtils.StopLabel( e, inum + 1 );
					count--;
				}
				for ( ; count >= 0; count--) {
					MovieClip e = _aNumeric[count] as MovieClip;
					e.visible = false;
				}
				// Left alignment returns here, so the zero rule does not apply to it.
				return;
			}
			
			switch (_zeroShowType) {
			case DEF_SHOW_ZERO:
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					(_aNumeric[i] as MovieClip).visible = true;
				}
				break;
			case DEF_HIDE_ZERO:
				// Only slots for real digits stay visible, hiding leading zeros.
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					(_aNumeric[i] as MovieClip).visible = ( i < keta ) ? true : false;
				}
				break;
			case DEF_SHOW_PLUS:
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					(_aNumeric[i] as MovieClip).visible = ( i < keta ) ? true : false;
				}
				if (keta >= _aNumeric.Count) break;
				(_aNumeric[keta] as MovieClip).visible = true;
				// Frame 11 is shown in the slot just above the highest digit; a value that fills
				// every slot has none left and shows no sign.
				ZnUtils.StopLabel( _aNumeric[keta] as MovieClip, 11 );
				break;
			case DEF_SHOW_2ZERO:
				// Values below 10 show one extra slot, so 5 appears as 05.
				int toA = ( _numeric < 10 ) ? 1 : 0;
				i = 0;
				for ( ; i < _aNumeric.Count; i++) {
					(_aNumeric[i] as MovieClip).visible = ( i < (keta + toA) ) ? true : false;
				}
				break;
			}
		}
	}

}
