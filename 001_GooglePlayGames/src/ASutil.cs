/*
 * Collects static helpers that carry ActionScript-style behaviour over to the pumpkin display
 * library and Unity. They cover colour and number conversions, guarded collection lookups, debug
 * dumps of hashtables and display trees, event and frame-script hooks on movie clips, rectangle
 * hit tests, text-field sizing, screen scaling and frame-rate conversion. Most helpers stand
 * alone. The shared pieces are the main driver singleton reached through GetMainDriver, and the
 * swfChildAccess and swfTreeAccess walkers that setTextField and PlayChildMc build on.
 * getWorldHitArea feeds both hit tests with four transformed corners, which checkHitQuadrangle and
 * checkLineCross then test.
 */
using UnityEngine;
using System.Collections;

public static class ASutil
{
	// アラインレター
	private static Hashtable AlignLetter = new Hashtable
	{
		{ "L", pumpkin.text.TextFieldAlign.LEFT },
		{ "C", pumpkin.text.TextFieldAlign.CENTER },
		{ "R", pumpkin.text.TextFieldAlign.RIGHT },
	};
	
	public static MainDriver GetMainDriver()
	{
		return MainDriver.instance;
	}
	public static AsMain GetMain()
	{
		MainDriver mainDriver = GetMainDriver();
		if(mainDriver == null) return null;
		// Returns null both when no driver exists and when MainMc is not an AsMain, because the
		// as-cast yields null.
		return mainDriver.MainMc as AsMain;
	}
	public static MovieClipBehaviour GetMainBehaviour()
	{
		// Requires the driver to exist, since there is no null guard here as there is in GetMain.
		return GetMainDriver().GetMainBehaviour();
	}

  
	// 16進数カラーコード解析
	public static Color Hex2UnColor(string _HexCol)
	{
		// Parses the string as base 16 and unpacks it as RGB. For example, "ff8000" gives
		// 0xFF8000, which As2UnColor turns into (1, 128/255, 0).
		return As2UnColor(System.Convert.ToInt32(_HexCol, 16));
	}

	// AS形式のカラーコード解析
	public static Color As2UnColor(int _AsCol)
	{
		// Bits above the low 24 are masked away, so an alpha byte in the int is ignored and alpha
		// stays at the Color default of 1.
		int rCol = (_AsCol >> 16) & 0xff;
		int gCol = (_AsCol >> 8) & 0xff;
		int bCol = _AsCol & 0xff;
		return new Color(rCol / 255.0f, gCol / 255.0f, bCol / 255.0f);
	}
	public static Color As2UnColor(int _AsCol, float _Alpha)
	{
		// Alpha is given separately in 0..1 units and overrides that default of 1.
		Color col= As2UnColor(_AsCol);
		col.a = _Alpha;
		return col;
	}
	public static void TransformColor(pumpkin.display.DisplayObject _Do, pumpkin.geom.ColorTransform _ColorTrans)
	{
		// A null transform resets to a fresh default ColorTransform, but in that branch alpha is
		// left as it was.
		if (_ColorTrans != null) {
			_Do.colorTransform = _ColorTrans;
			_Do.alpha = _ColorTrans.alphaMultiplier; // Unityでは、ColorTransformでのアルファが処理されないので、別途入れておく
		}
		else {
			_Do.colorTransform = new pumpkin.geom.ColorTransform();
		}
	}

	public static pumpkin.geom.ColorTransform NewColorTransform(pumpkin.geom.ColorTransform _Col)
	{
		// Returns the same instance rather than a copy, so changes made by the caller reach the
		// transform passed in.
		if (_Col != null) return _Col;
		return new pumpkin.geom.ColorTransform();

	}

	// ベースNストリング
	public static string ToBaseNString(long _Num, int _Base)
	{
		string ans = string.Empty;

		// Each pass peels off the lowest digit and prepends it, and zero or negative input skips
		// the loop and yields an empty string. For example, 255 in base 16 gives 15 and then 15,
		// so "ff".
		for(; _Num > 0; _Num /= _Base)
		{
			long now = _Num % _Base;
			
			// 0~9
			if(now < 10)
			{
				ans = now.ToString() + ans;
			}
			else
			{
				// Digit values from 10 upward map to lowercase letters counting from 'a'.
				ans = System.Convert.ToChar(now - 10 + 0x61) + ans;
			}
		}
		return ans;
	}
	
	// Nベースから数値
	public static int BaseNToInt(string _Num, int _Base)
	{
		int toint = 0;
		
		int weight = 1;
		// Reads from the rightmost character, multiplying weight by the base at each step, so "ff"
		// in base 16 is 15*1 + 15*16 = 255.
		for(int i=_Num.Length-1; i>=0; i--)
		{
			int num = System.Convert.ToInt32(_Num[i]);
			
			// Characters outside 0-9, A-Z and a-z count as 0 but still take a place. Digits are
			// not checked against the base, and upper and lower case give the same value.
			int This = 0;
			// 0~9
			if(num >= 0x30 && num <= 0x39)
			{
				This = num - 0x30;
			} // A~Z
			else if(num >= 0x41 && num <= 0x5A)
			{
				This = num - 0x41 + 0xA;
			} // a~z
			else if(num >= 0x61 && num <= 0x7A)
			{
				This = num - 0x61 + 0xA;
			}

			toint += This * weight;
			weight *= _Base;
		}
		return toint;
	}
	
		
	public static uint IntToUInt(long _Var)
	{
		uint rtn = AScomp.toUint(_Var);
		return rtn;
	}
	public static int UIntToInt(uint _Var)
	{
		int rtn = AScomp.toInt(_Var);
		return rtn;
	}

	public static bool IsNumStr(string _Var)
	{
		bool ans = true;
		try {
			// Any exception from the conversion, such as a format error, marks the string as not
			// numeric.
			System.Convert.ToDouble(_Var);
		}catch(System.Exception e) {
			ans = false;
		}
		return ans;
	}
	// CheckType型から派生した型かどうかを判定
	public static bool IsDerived(Object _Obj, System.Type _CheckType)
	{
		// Object here is UnityEngine.Object, since System is not imported. The walk climbs the
		// BaseType chain, so the exact type itself counts as derived, and interfaces never match
		// because only classes appear in that chain.
		System.Type type = _Obj.GetType();
		
		while(type != _CheckType) {
			type = type.BaseType;
			if(type == null) return false;
		}		
		return true;
	}
	
	// C#での配列アクセス制限
	public static object GetArray(System.Collections.ArrayList _Array, int _Index)
	{
		// indexが0未満の時
		if(_Index < 0) return null;
		// indexが配列サイズを超えた時
		if(_Index >= _Array.Count) return null;
		
		// Out-of-range indices give null instead of an exception, and a stored null looks the same
		// to the caller.
		return _Array[_Index];
	}
	
	public static object GetHash(Hashtable _Hash, object _Key)
	{
		// 該当するキーが存在しない場合
		if(! _Hash.ContainsKey(_Key)) return null;
		
		// A missing key gives null, which cannot be told apart from a key that holds null.
		return _Hash[_Key];
	}
	
	public static void HashLog(Hashtable _Hash)
	{
		// Both overloads render the table at depth 0 through printHash and log the result via
		// DebugUtil.printf.
		DebugUtil.printf("Hashtableログ\n" +printHash(_Hash, 0));
	}

	public static void HashLog(string _Str, Hashtable _Hash)
	{
		DebugUtil.printf(_Str + "\n" + printHash(_Hash, 0));
	}

	public static string printHash(object _Val, int _Depth = 0)
	{
		string ans = string.Empty;
		
		// 深さをタブに表現して解析
		string indent = string.Empty;
		
		// Each depth level adds one tab, so depth 2 puts two tabs before this value.
		for(int i=0; i<_Depth; i++)
		{
			indent += "\t";
		}
		
		if(_Val is string) 
		{
			// Windows line breaks become a literal backslash-n, which keeps a string on one log
			// line.
			_Val = (_Val as string).Replace("\r\n", "\\n");
			ans = indent + "'" + _Val + "'";
		}
		else if(_Val is Hashtable) {
			ans = indent + "{\n";

			Hashtable hash = _Val as Hashtable;
			foreach(object key in hash.Keys) 
			{
				// Nested values are formatted by XMLNode.printNode one level deeper.
				ans += indent + "\t" + key + " => " + XMLNode.printNode(hash[key], _Depth+1) + ",\n";
			}
			ans += indent + "}";

		}
		else if(_Val is ArrayList) 
		{
			ans = "[\n";
			ArrayList hash = _Val as ArrayList;
			// Each element is read as a plain object, so lists of any element type can be printed.
			foreach( object val in hash) 
			{
				ans += XMLNode.printNode(val, _Depth + 1) + ",\n";
			}
			ans += indent + "]";
		}
		else 
		{
			// Other values use their default string conversion after the indent.
			ans = indent + _Val;	
		}
		
		return ans;
	}



	public delegate uint UShiftIntget32Callback();
	/// <summary>
	/// Shifting a uint is a logical shift, so the vacated high bits fill with zeros, as with
	/// ActionScript's &gt;&gt;&gt;.
	/// </summary>
	public static uint UShiftInt(uint _Num, int _Bit)
	{
		// Number型キャストで誤差発生を未然に防ぐため
		return AScomp.toUint(_Num >> _Bit);
	}

	// removeSelf機能あり
	public static void PrepareMc(pumpkin.display.MovieClip _Mc)
	{
		// Null clips are ignored; any other clip gets the removeSelf listener.
		if( _Mc == null) return;

		setRemoveSelf(_Mc);
	}
	
	public static pumpkin.display.DisplayObjectContainer[] getChildList(pumpkin.display.DisplayObjectContainer _Do)
	{
		// Children that are not containers leave null slots, so the array length always equals
		// numChildren.
		pumpkin.display.DisplayObjectContainer[] ans = new pumpkin.display.DisplayObjectContainer[_Do.numChildren];
		for(int i=0; i<_Do.numChildren; i++) {
			ans[i] = _Do.getChildAt(i) as pumpkin.display.DisplayObjectContainer;
		}
		return ans;
	}
	public static pumpkin.display.MovieClip[] getChildMcList(pumpkin.display.DisplayObjectContainer _Do)
	{
		ArrayList alist = new ArrayList();
		for(int i=0; i<_Do.numChildren; i++) {
			pumpkin.display.DisplayObjectContainer child = _Do.getChildAt(i) as pumpkin.display.DisplayObjectContainer;
			// Keeps only MovieClip children, in child order, and then copies the list into a typed
			// array.
			if(child is pumpkin.display.MovieClip) alist.Add(child);
		}
		
		pumpkin.display.MovieClip[] ans = new pumpkin.display.MovieClip[alist.Count];
		
		for(int i=0; i<alist.Count; i++) {
			ans[i] = alist[i] as pumpkin.display.MovieClip;
		}
		return ans;
	}
	
		
	//
	// removeSelf
	//
	public static void setRemoveSelf(pumpkin.display.MovieClip _Mc)
	{
		// On a "removeSelf" event, the event's current target is detached from its parent and its
		// name is logged, but only when _Mc has a parent.
		_Mc.addEventListener("removeSelf", delegate(pumpkin.events.CEvent _Event) {
			pumpkin.display.MovieClip obj = _Event.currentTarget as pumpkin.display.MovieClip;
			
			// ある場合
			if(_Mc.parent != null)
			{
				obj.parent.removeChild(obj);
			}
			DebugUtil.printf("removeSelf:"+obj.name);
		});
	}


	//
	// McStop
	//
	public static void setMcStop(pumpkin.display.MovieClip _Mc)
	{
		_Mc.addEventListener("mcStop", delegate(pumpkin.events.CEvent _Event) {
			pumpkin.display.MovieClip obj = _Event.currentTarget as pumpkin.display.MovieClip;
			// Halts playback of the clip that raised "mcStop" and logs its name.
			obj.stop();
			DebugUtil.printf("mcStop:"+obj.name);			
		});
	}
	
	
	public static void setLoopOff(pumpkin.display.MovieClip _Mc)
	{
		// When either the "loop" or the "_loop" frame label is reached, the clip is handed to
		// ZnUtils.playLabel with "out", so both label spellings are covered.
		_Mc.addFrameScript("loop", delegate(pumpkin.events.CEvent _Event) {
			pumpkin.display.MovieClip obj = _Event.currentTarget as pumpkin.display.MovieClip;
			
			ZnUtils.playLabel(obj, "out");
		});
		
		_Mc.addFrameScript("_loop", delegate(pumpkin.events.CEvent _Event) {
			pumpkin.display.MovieClip obj = _Event.currentTarget as pumpkin.display.MovieClip;
			
			ZnUtils.playLabel(obj, "out");
		});
	}

	//
	// テキストフィールド回収
	//
	static void setTextField(pumpkin.display.MovieClip _Mc)
	{
		// Visits the whole tree, because the callback always returns true. Every text field gets
		// ChangeTextField on CHANGED, so it resizes when its text changes, and its text format is
		// passed to TextControl.SetFontToTextFormat.
		swfTreeAccess(_Mc, delegate(pumpkin.display.DisplayObject _pDp ) {
			if(_pDp is pumpkin.text.TextField) {
				(_pDp as pumpkin.text.TextField).addEventListener(pumpkin.events.CEvent.CHANGED, ChangeTextField);
				TextControl.SetFontToTextFormat((_pDp as pumpkin.text.TextField).textFormat);
			}
			return true;
		});
	}

	public static void PlayChildMc(pumpkin.display.MovieClip _Mc)
	{
		// Only direct children are visited, not deeper descendants.
		swfChildAccess(_Mc, delegate(pumpkin.display.DisplayObject _Dp) {
			// MCプレイヤーを再生
			if(_Dp is pumpkin.display.MovieClip) {
				(_Dp as pumpkin.display.MovieClip).play();
			}
			return true;
		});
	}
   



	//
	// ヒットチェック
	//
	public static bool HitTestPoint(pumpkin.display.DisplayObject _Obj, float _X, float _Y, bool _ShapeFlag = false)
	{
		Vector2[] vertex = getWorldHitArea(_Obj);
		
		// 点が領域に入っていれば
		if(checkHitQuadrangle(new Vector2(_X,_Y), vertex)) {
			return true;
		}
		
		return false;
	}
	
		
	//
	// ベクトル2の外積
	//
	private static float crossProduct(Vector2 _Vec1, Vector2 _Vec2)
	{
		// The sign tells which side of _Vec1 the vector _Vec2 lies on, and zero means they are
		// parallel. For example, (1,0) and (0,1) give 1.
		return _Vec1.x * _Vec2.y - _Vec1.y * _Vec2.x;
	}
	
	//
	// ワールド位置の矩形を取得
	//
	private static Vector2[] getWorldHitArea(pumpkin.display.DisplayObject _Obj)
	{
		// あたり判定の矩形
		Rect vtxRect = new Rect(-_Obj.width/2, -_Obj.height/2, _Obj.width, _Obj.height);
		
		// 四角形の4頂点を取得
		pumpkin.geom.Matrix mtx = _Obj.getFullMatrix();
		// The rectangle is centred on the object's local origin, so width 100 and height 40 give
		// corners (-50,-20), (50,-20), (50,20) and (-50,20). The corners are taken in that order
		// before the full matrix maps them to world space.
		Vector2 vtx0 = new Vector2(vtxRect.xMin, vtxRect.yMin);
		Vector2 vtx1 = new Vector2(vtxRect.xMax, vtxRect.yMin);
		Vector2 vtx2 = new Vector2(vtxRect.xMax, vtxRect.yMax);
		Vector2 vtx3 = new Vector2(vtxRect.xMin, vtxRect.yMax);
		return new Vector2[]{ mtx.transformPoint(vtx0), mtx.transformPoint(vtx1), mtx.transformPoint(vtx2), mtx.transformPoint(vtx3) };
	}
	
		
	//
	// 点と四角形のあたり判定
	//
	private static bool checkHitQuadrangle(Vector2 _Point, Vector2[] _aVtx)
	{ 
		// A point is inside when it lies on the non-negative side of every edge walked in corner
		// order, so points on an edge count as hits. For example, the square
		// (0,0),(1,0),(1,1),(0,1) with the point (0.5,0.5) gives 0.5 for every edge.
		if(crossProduct(_aVtx[1] - _aVtx[0], _Point - _aVtx[0]) < 0) return false;
		if(crossProduct(_aVtx[2] - _aVtx[1], _Point - _aVtx[1]) < 0) return false;
		if(crossProduct(_aVtx[3] - _aVtx[2], _Point - _aVtx[2]) < 0) return false;
		if(crossProduct(_aVtx[0] - _aVtx[3], _Point - _aVtx[3]) < 0) return false;
		
		return true;
	}
		
	//
	// 線分と線分のあたり判定
	//
	private static bool checkLineCross(Vector2 _LineA0, Vector2 _LineA1, Vector2 _LineB0, Vector2 _LineB1)
	{
		Vector2 aAB = _LineA1 - _LineA0;
		
		// Opposite signs or zero mean the endpoints of each segment straddle or touch the line
		// through the other segment. Collinear segments are checked for overlap along the line.
		float d1 = crossProduct(_LineB0 - _LineA0, aAB);
		float d2 = crossProduct(_LineB1 - _LineA0, aAB);
		if( d1 == 0 && d2 == 0 )
		{
			// Projects B's endpoints onto A's direction, where A spans 0 to |AB|^2 in these units.
			// For example, A (0,0)-(2,0) and B (1,0)-(3,0) give t0 = 2 and t1 = 6, and since 6 >=
			// 0 and 2 <= 4, the segments overlap.
			float t0 = Vector2.Dot(_LineB0 - _LineA0, aAB);
			float t1 = Vector2.Dot(_LineB1 - _LineA0, aAB);
			return Mathf.Max(t0, t1) >= 0 && Mathf.Min(t0, t1) <= aAB.sqrMagnitude;
		}
		Vector2 aCD = _LineB1 - _LineB0;
		// Touching at an endpoint gives a zero product and counts as a crossing.
		if( (d1 * d2) <= 0 && (crossProduct(_LineA0 - _LineB0, aCD) * crossProduct(_LineA1 - _LineB0, aCD)) <= 0)
		{
			return true;
		}
		
		return false;
	}

	//
	// オブジェクト同士のあたり判定
	//
	public static bool HitTestObject(pumpkin.display.DisplayObject _ThisObj, pumpkin.display.DisplayObject _Obj)
	{
		// 自分の矩形を取得
		Vector2[] aVtx = getWorldHitArea(_ThisObj);
		// 相手の矩形を取得
		Vector2[] aOtherVtx = getWorldHitArea(_Obj);
		
		// 4頂点を調査
		for(int i=0; i<4; i++) {
			// 1周後は0
			int idx1 = (i+1)%4;
			// Each of the 4 edges of this rectangle is tested against each of the 4 edges of the
			// other, for 16 segment tests in all.
			for(int j=0; j<4; j++) {
				int jdx1 = (j+1)%4;
				
				// 線分と線分であたり判定を行う
				if(checkLineCross(aVtx[i], aVtx[idx1], aOtherVtx[j], aOtherVtx[jdx1])) {
					return true;
				}
			}
			
			// もし相手矩形に入っていたら、当たり判定となる
			if(checkHitQuadrangle(aVtx[i], aOtherVtx)) {
				return true;
			}
			// もし自矩形に入っていたら、当たり判定となる
			if(checkHitQuadrangle(aOtherVtx[i], aVtx)) {
				return true;
			}
		}
		
		// No edges cross and no corner of either rectangle lies inside the other, so they are
		// apart. The corner tests are what catch one rectangle lying wholly inside the other,
		// where no edges cross.
		return false;
	}

	/// <summary>
	/// Callback type for the walkers; returning false stops the walk.
	/// </summary>
	public delegate bool swfChildAccessFunc(pumpkin.display.DisplayObject a);

	public static void swfChildAccess(pumpkin.display.DisplayObjectContainer _pDp, swfChildAccessFunc _Func)
	{
		// Non-container children become null from the as-cast and are skipped, and a false return
		// skips the remaining siblings.
		for(int i=0; i<_pDp.numChildren; i++) {
			pumpkin.display.DisplayObject me = _pDp.getChildAt(i) as pumpkin.display.DisplayObjectContainer;
			
			if(!(me is pumpkin.display.DisplayObjectContainer)) continue;
			
			if(! _Func(me)) break;
		}
	}
	
	
	
	public static void swfTreeAccess(pumpkin.display.DisplayObjectContainer _pDp, swfChildAccessFunc _Func)
	{
		// 処理ができなくなったら終了
		if(! _Func(_pDp)) return;
		
		// Pre-order and depth-first: the node is passed to _Func before its children. A false
		// return only skips that node's subtree, because the recursive call's outcome is not
		// checked, so siblings are still visited.
		for(int i=0; i<_pDp.numChildren; i++) {
			pumpkin.display.DisplayObject me = _pDp.getChildAt(i) as pumpkin.display.DisplayObjectContainer;
			
			if(!(me is pumpkin.display.DisplayObjectContainer)) continue;
			
			swfTreeAccess(me as pumpkin.display.DisplayObjectContainer, _Func);
		}
	}
	
	
	
	public static void ChangeTextField(pumpkin.events.CEvent _Event)
	{
		// Uses the event target, which is the field whose text changed, and resizes it to fit its
		// new text.
		pumpkin.text.TextField field = _Event.target as pumpkin.text.TextField;
		string text = field.text;
		SetTextFieldSize(field, text);
	}
	
	public static void SetTextFieldSize(pumpkin.text.TextField _TextField)
	{
		SetTextFieldSize(_TextField, _TextField.text);
	}
	public static void SetTextFieldSize(pumpkin.text.TextField _TextField, string _Text)
	{
		// もし存在しない場合はスキップ
		if(_Text == string.Empty) return;
		// テキストフォーマットでサイズ調整を行う
		pumpkin.text.TextFormat textFormat = _TextField.textFormat;
		if(textFormat == null) return;
		
		float fontSize = textFormat.size;
		
		float bSize = fontSize;
		
		// Width grows linearly with character count as 3 + floor(length * size * 1.16). For "abc"
		// at size 20, 3 * 20 * 1.16 = 69.6, which floors to 69 and gives a width of 72.
		_TextField.width = 3 + Mathf.Floor(_Text.Length * bSize * 1.16f);
		
		// Height works out to size * 1.5625, so size 32 gives 32 + 18 = 50 and size 20 gives
		// 31.25.
		float height = fontSize + 18f * fontSize / 32f;
		_TextField.height = height;
	}
	

	public static float GetLetterAdjust(pumpkin.text.TextField _TextField, char _Char)
	{
		// Only bitmap text fields get an adjustment; other fields, and fields with no format,
		// return 0.
		if(! (_TextField is pumpkin.swf.BitmapTextField))
		{
			return 0;
		}
		
		// テキストフォーマットでサイズ調整を行う
		pumpkin.text.TextFormat textFormat = _TextField.textFormat;
		if(textFormat == null) return 0;
		
		if( _Char == ' ') {
			// ビットマップフォントのスペース幅は、サイズ12がデフォルト値なので、それを元に調整を行う
			return 12 - textFormat.size;
		}
		
		pumpkin.text.GlyphInfo gInfo = _TextField.getGlyph(_Char);
		
		if(gInfo == null) return 0;
		
		// Returns the difference between the glyph's width and the font size, so width 14 at size
		// 20 gives -6 and a missing glyph gives 0. A space at size 20 gives 12 - 20 = -8.
		float adj = gInfo.charWidth - textFormat.size;
		return adj;
	}
	
	
	//
	// スクリーンとベースサイズの比を返す
	//
	public static Vector2 ScrRate()
	{
		// Gives the ratio of the current screen to the base resolution on each axis. For example,
		// a 1280-wide screen over a base width of 640 gives 2.
		float x =  Screen.width/Const.BaseResolution.x;
		float y = Screen.height/Const.BaseResolution.y;
		
		return new Vector2(x, y);
	}
	
	//
	// スクリーンとベースサイズの比率を返す
	//
	public static Rect ScrRateRect(Rect _Rect)
	{
		return ScrRateRect(_Rect.x, _Rect.y, _Rect.width, _Rect.height);
	}
	public static Rect ScrRateRect(float _X, float _Y, float _Width, float _Height)
	{
		// Uses the same ratios as ScrRate and scales both position and size, so the rect keeps its
		// place relative to the screen.
		float x =  Screen.width/Const.BaseResolution.x;
		float y = Screen.height/Const.BaseResolution.y;

		return new Rect(_X*x, _Y*y, _Width*x,_Height*y);
	}

	
	//
	// Swfの中のツリーを返してくれる
	//
	public static System.Collections.ArrayList GetAllSwfTree()
	{
		// Dumps the tree from the main clip under the label "AllTree".
		return GetSwfTree("AllTree", GetMain());
	}
	public static System.Collections.ArrayList GetSwfTree(string _Name, pumpkin.display.DisplayObject _pObj)
	{
		// The first line is "name:info" for the root. getTreeLog then appends each descendant as
		// indent, child index, ":" and info.
		ArrayList aLog = new ArrayList(new string[]{_Name + ":" + treeInfo(_pObj)});

		getTreeLog(aLog, "\t", _pObj);
		
		return aLog;
	}
	
	private static void getTreeLog(ArrayList _aLog, string _Indent, pumpkin.display.DisplayObject _pDp)
	{
		// Visits at most 100 children per node and stops at the first null child; each level
		// deeper adds one tab.
		for(int i=0; i<100; i++)
		{
			pumpkin.display.DisplayObject me = _pDp.getChildAt(i);
			
			if(me == null) break;
			
			_aLog.Add(_Indent+i+":"+treeInfo(me));
			
			getTreeLog(_aLog, _Indent+"\t", me);
		}
	}
	
	private static string treeInfo(pumpkin.display.DisplayObject _pDp)
	{
		string add = string.Empty;
		// Movie clips with a swf source also report the swf path and linkage name.
		if((_pDp is pumpkin.display.MovieClip) && (_pDp as pumpkin.display.MovieClip).swfUri != null && (_pDp as pumpkin.display.MovieClip).swfUri.swf != null) {
			add = " "+(_pDp as pumpkin.display.MovieClip).swfUri.swf + ":" + (_pDp as pumpkin.display.MovieClip).swfUri.linkage;
		}
		
		// The fixed fields are name, runtime type, position, size and scale to one decimal, plus
		// visibility shown as "o" or "-".
		string info = Printf.printf("[%s] <%s>%s XY:%.1f/%.1f WH:%.1f/%.1f Sc:%.1f/%.1f V:%s",_pDp.name, _pDp.GetType() , add, _pDp.x,_pDp.y,_pDp.width,_pDp.height,_pDp.scaleX,_pDp.scaleY, _pDp.visible ? "o" : "-");
		if(_pDp.mask != null) {
			info += Printf.printf(" mask:[%s]<%s>",_pDp.mask.name, _pDp.mask.GetType());
		}
		
		// もしテキストフィールドなら
		if(_pDp is pumpkin.text.TextField) 
		{
			// Text fields add font, alignment and size, followed by the text in quotes.
			info += " " + (_pDp as pumpkin.text.TextField).textFormat.font + "(" + AlignLetter[(_pDp as pumpkin.text.TextField).textFormat.align]+":"+(_pDp as pumpkin.text.TextField).textFormat.size+")";
			info += ":\"" + (_pDp as pumpkin.text.TextField).text +"\"";
			
			// For non-empty text, the first character's glyph is reported as width/height and
			// kerning, or as G:null when the field has no glyph for it.
			if((_pDp as pumpkin.text.TextField).text != string.Empty)
			{
				pumpkin.text.GlyphInfo glyph = (_pDp as pumpkin.text.TextField).getGlyph((_pDp as pumpkin.text.TextField).text[0]);
				if(glyph == null) {
					info += " G:null";
				}
				else
				{
					info += " G:" + glyph.charWidth+"/"+glyph.charHeight + " K:"+glyph.getKerning((_pDp as pumpkin.text.TextField).text[0]);
				}
			}
		}
		
		if(_pDp is pumpkin.swf.UnityTTFBitmapTextField) 
		{
			pumpkin.swf.UnityTTFBitmapTextField ttftextField = _pDp as pumpkin.swf.UnityTTFBitmapTextField;
			
			if(ttftextField.text != string.Empty) {
				pumpkin.swf.BitmapFontAssetInfo asset = ttftextField.bitmapFontAssetInfo;
				
				// TTF bitmap fields also report the bitmap source size of the first character when
				// the font asset holds it.
				if(asset.characters.ContainsKey(ttftextField.text[0])) {
					pumpkin.swf.BitmapFontCharInfo charInfo = asset.characters[ttftextField.text[0]];
					
					if(charInfo != null && charInfo.bmpInfo != null) {
						info += " B:" + charInfo.bmpInfo.srcRect.width +"/" + charInfo.bmpInfo.srcRect.height;
					}
				}
			}
		}
		
		return info;
	}
	
	
	public static void SwfTreeLog(string _Str, pumpkin.display.DisplayObject _pObj)
	{
		ArrayList aLog = GetSwfTree(_Str, _pObj);
		
		// Writes the whole tree as one log entry, with lines joined by newlines.
		DebugUtil.printf(AScomp.join(aLog, "\n"));
	}
	
	
	public static void ReleaseMemory()
	{
		// 強制メモリ開放
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		pumpkin.swf.TextureManager.instance.purgeDynamicMaterials(0,false);
	}
	
	
	//
	// MainBehavour参照して現在のフレーム数を返す
	//
	public static int GetProgressFrame()
	{
		// 次のフレームに備えるため、現在のフレーム値に + 1 する
		return (GetMainDriver().GetMainBehaviour().lateFrame + 1);
	}

   /// <summary>
   /// Converts a frame count authored at 15 fps to 30 fps by doubling it. The int cast truncates,
   /// so 7 gives 14.
   /// </summary>
   public static int Calc15FrameRateTo(int f)
   {
      return (int)(30f * ( (float)f / 15f ));
   }
   public static float Calc15FrameRateToFloat(float f)
   {
      return (30f * ( f / 15f ));
   }
   /// <summary>
   /// Works in the other direction, halving a 30 fps count back to 15 fps, so 30 gives 15.
   /// </summary>
   public static float Calc15FrameRateToFloat2(float f)
   {
      return (f * 15f / 30f);
   }
   /// <summary>
   /// Assumes 30 frames per second and truncates, so 1.25 seconds gives 37.5 and then 37.
   /// </summary>
   public static int CalcSecondToFrame(float sec)
   {
      return (int)(30f * sec);
   }
	
	public delegate AsMain GetSwfTreeGetMainCallback();
}
