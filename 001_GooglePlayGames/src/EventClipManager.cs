/*
 * Owns the event-scene clips: each MCEventClip is made from a loaded resource, given an int id
 * from a running counter, and placed on one of twenty layer Sprites that setParent creates under a
 * parent Sprite. setParent must come before makeClip and before control does anything, since it
 * builds the layers and leaves MODE_NONE. Each control call drives every clip's own movement,
 * fades and colour changes plus a shared Shake on two ProcessMain priority layers. The is...Clip
 * queries report an effect finished when the clip's step counter is zero or the clip is gone.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;

public class EventClipManager
{
	public const int MODE_NONE = 0;
	public const int MODE_READY = 1;
	public const int MODE_TESTLOAD = 2;
	public const int MODE_TESTLOAD2 = 3;
	public const int FADEMODE_FADEIN = 0;
	public const int FADEMODE_FADEOUT = 1;
	public const int CLIP_LAYER_MAX = 20;
	/// <summary>
	/// Keys run 0, 1, 2 in creation order; deleteClip leaves a null value instead of removing the
	/// key, which deleteClipMask relies on by indexing with 0 to Count-1.
	/// </summary>
	protected Dictionary<int, MCEventClip > _aEventClip;
	protected string _eventpath;
	protected Sprite _parent;
	protected Sprite[] _aLayer;
	protected int _clipid;
	protected int _mode;
	protected Shake _shake;

	public EventClipManager()
	{
		_eventpath = "Event/";
		_parent = null;
		_aEventClip = new Dictionary<int, MCEventClip>();
		_clipid = 0;
		_mode = MODE_NONE;
		// シェイク生成。
		_shake = new Shake();
		_shake.addLayer(ProcessMain.getInstance().getPriority(4));
		_shake.addLayer(ProcessMain.getInstance().getPriority(1));
	}

	public void release()
	{
		// クリップを全開放する。
		Sprite layer;
		// Walks _aLayer, so it expects setParent to have run; afterwards the dictionary and layers
		// are null and the manager cannot be used again.
		foreach (MCEventClip clip in _aEventClip.Values) {
			if (clip != null) {
				layer = _aLayer[clip.m_layer] as Sprite;
				if (layer != null) {
					layer.removeChild(clip);
				}
				clip.release();
			}
		}
		_aEventClip = null;
		// レイヤを全削除する。
		foreach (Sprite child in _aLayer) {
			child.parent.removeChild(child);
		}
		_aLayer = null;
		// シェイク解除。
		if (_shake != null) {
			_shake.release();
		}
	}

	public void setParent(Sprite parent)
	{
		_parent = parent;
		_mode = MODE_READY;
		// キャラクターレイヤを作成する。
		_aLayer = new Sprite[CLIP_LAYER_MAX];
		// Layers are created and added to the parent in index order, one Sprite for each of the
		// CLIP_LAYER_MAX indexes.
		for (int i = 0; i < CLIP_LAYER_MAX; ++i) {
			_aLayer[i] = new Sprite();
			_parent.addChild(_aLayer[i]);
		}
	}

	public void control()
	{
		if (_mode == MODE_NONE)
		{
			return;
		}
		// クリップ制御。
		foreach (MCEventClip clip in _aEventClip.Values) {
			if (clip != null) {
				clip.control();
			}
		}
		// シェイク制御。
		if (_shake != null) {
			_shake.control();
		}
		// テスト処理。
		if (_mode >= MODE_TESTLOAD)
		{
			_testproc();
		}
	}

	// 汎用メソッド

	public void loadResource(string filename)
	{
		ResourceManager.getInstance().load(_eventpath + filename, null, null, false);
	}

	public Boolean isLoadedResource(string filename)
	{
		if (filename == string.Empty) {
			// 全ファイルがロードされた。
			return ResourceManager.getInstance().isLoaded(string.Empty);
		}
		// 指定ファイルがロードされた。
		return ResourceManager.getInstance().isLoaded(_eventpath + filename);
	}

	public void unloadResource(string filename)
	{
		ResourceManager.getInstance().unload(_eventpath + filename);
	}

	// クリップ関連

	public int makeClip(string filename, string clipname, int posx, int posy, int layer, int dispflag)
	{
		// The id is read from _clipid, but the counter advances only on success, so a failed call
		// returns -1 and the next call reuses the same id. layer must be 0 to CLIP_LAYER_MAX-1 for
		// the array index.
		int id = _clipid;
		// リソースから生成する。
		pumpkin.display.MovieClip clip = ResourceManager.getInstance().createResource(clipname, _eventpath + filename);
		ZnUtils.setAutoMask(clip);
		DebugUtil.assert(clip != null, "EventClipManager.as:139");
		if (clip == null)
		{
			return -1;
		}
		// レイヤにペーストする。
		Sprite layerSprite = _aLayer[layer] as Sprite;
		if (layerSprite == null)
		{
			return -1;
		}
		// イベントクリップを作成。
		MCEventClip eClip = new MCEventClip();
		eClip.setClip(clip, posx, posy, dispflag, layer);
		_aEventClip[id] = eClip;
		layerSprite.addChild(eClip);
		_clipid++;
		return id;
	}

	public void deleteClip(int clipid)
	{
		// clipid must be one makeClip returned, because the Dictionary indexer throws for a key
		// never added; an id already deleted finds null and returns. The other per-clip methods
		// look ids up the same way.
		MCEventClip clip = _aEventClip[clipid];
		if (clip == null) {
			return;
		}
		Sprite layer = _aLayer[clip.m_layer] as Sprite;
		if (layer == null) {
			return;
		}
		// レイヤから削除する。
		layer.removeChild(clip);
		clip.release();
		// The key stays with a null value, so the id is never reused and later queries on it see
		// null.
		_aEventClip[clipid] = null;
	}

	public void setClipLayer(int clipid, int layer)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip == null) {
			return;
		}
		// 元のレイヤから削除する。
		Sprite oldLayer = _aLayer[clip.m_layer] as Sprite;
		if (oldLayer == null) {
			return;
		}
		oldLayer.removeChild(clip);
		// レイヤにペーストする。
		Sprite newLayer = _aLayer[layer] as Sprite;
		// The new layer must be 0 to CLIP_LAYER_MAX-1; m_layer is updated after the move so that
		// release and deleteClip find the clip on its current layer.
		newLayer.addChild(clip);
		clip.m_layer = layer;
	}

	// 移動系。
	public void moveClip(int clipid, int posx, int posy, int frame, int type)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			clip.move(frame, posx, posy, type);
		}
	}

	public Boolean isMovedClip(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		// A deleted clip counts as finished, so code waiting on it does not stall; a non-zero
		// m_moveStep means the move is still running.
		if (clip == null || clip.m_moveStep == 0)
		{
			return true;
		}
		// 移動中。
		return false;
	}

	// アニメーション系。
	public void setClipLabel(int clipid, string labelname, int flag)
	{
		MCEventClip clip = (MCEventClip)(_aEventClip[clipid]);
		if (clip != null)
		{
			clip.setLabel(labelname, flag);
		}
	}

	// マスク系。
	public void setClipMask(int layer, int maskclipid)
	{
		MCEventClip clip = _aEventClip[maskclipid];
		Sprite sprite = _aLayer[layer] as Sprite;
		if (sprite == null) {
			return;
		}
		if (clip != null) {
			clip.preferMask(sprite);
		}
	}

	public void deleteClipMask(int layer)
	{
		Sprite sprite = _aLayer[layer] as Sprite;
		if (sprite == null) {
			return;
		}
		MCEventClip clip;
		// Ids are 0 to Count-1 because makeClip numbers them without gaps and deleteClip keeps the
		// keys, so this loop visits every clip; deleteClip only overwrites a value, which leaves
		// the count unchanged.
		for (int i=0; i<_aEventClip.Count; ++i) {
			clip = _aEventClip[i] as MCEventClip;
			if (clip != null && clip.isMask(sprite) == true) {
				// 削除する。
				this.deleteClip(i);
			}
		}
	}

	// クリップのマスク連続セット。
	public void setClipMaskContinuous(string filename, string clipname, int posx, int posy, int layer, int num)
	{
		// Each mask clip is made on layer 0 with dispflag 1 and applied to consecutive layers:
		// layer 3 with num 2 masks layers 3 and 4 with two new clips.
		for (int i = 0; i < num; ++i) {
			int id = this.makeClip(filename, clipname, posx, posy, 0, 1);
			this.setClipMask(layer + i, id);
		}
	}

	public void setClipDisp(int clipid, int dispmode)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			clip.setDisp(dispmode);
		}
	}

	public void setClipScale(int clipid, float scalex, float scaley)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			clip.setScale(scalex, scaley);
		}
	}

	public void fadeClip(int clipid, int fademode, int frame)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			switch (fademode)
			{
			case FADEMODE_FADEIN:
				clip.fadeIn(frame);
				break;
			case FADEMODE_FADEOUT:
				clip.fadeOut(frame);
				break;
			}
		}
	}

	public Boolean isFadedClip(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip == null || clip.m_fadeStep == 0)
		{
			return true;
		}
		// フェード中。
		return false;
	}

	public Boolean isEndClip(int clipid, string instanceName, string labelname)
	{
		MCEventClip clip = _aEventClip[clipid]; 
		// True when the clip is gone or its current label for instanceName equals labelname
		// exactly.
		if (clip != null && clip.getCurrentLabel(instanceName) != labelname)
		{
			return false;
		}
		return true;
	}

	// 色変化
	public void setClipColor(int clipid, int rval, int gval, int bval, int aval, int frame)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null) {
			clip.colorFade(frame, rval, gval, bval, aval);
		}
	}
	
	public Boolean isColoredClip(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip == null || clip.m_colorStep == 0)
		{
			return true;
		}
		// フェード中。
		return false;
	}

	// ボタン設置
	public void setClipButton(int clipid, string instanceName)
	{
	}

	public Boolean isButtonClickedClip(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
		}
		return true;
	}

	// シェイク！
	public void startShake(int size, int mode)
	{
		_shake.start(size, mode);
	}

	public Boolean isEndedShake()
	{
		return _shake.m_shakeStep == 0;
	}

	// 情報取得

	public MCEventClip getClip(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			return clip;
		}
		return null;
	}

	public AsPoint getClipSize(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			return clip.getSize();
		}
		return null;
	}

	public AsPoint getClipPosition(int clipid)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			// A new AsPoint is built on each call, so changing it does not move the clip;
			// setClipPosition does that.
			return new AsPoint(clip.x, clip.y);
		}
		return null;
	}

	public Boolean setClipPosition(int clipid, int posx, int posy)
	{
		MCEventClip clip = _aEventClip[clipid];
		if (clip != null)
		{
			clip.setPosition(posx, posy);
			return true;
		}
		return false;
	}

	// テスト処理部。

	protected void _testproc()
	{
		// MODE_TESTLOAD requests the test resource and moves on; MODE_TESTLOAD2 polls on each
		// control call until the resource is loaded, then returns to MODE_READY and places the
		// test clip on layer 0 at (30, 30).
		switch (_mode)
		{
        case MODE_TESTLOAD:
			//テスト MCの読込み
			loadResource("EventBG_Town001.swf");
			_mode = MODE_TESTLOAD2;
			break;
        case MODE_TESTLOAD2:
			if (isLoadedResource("EventBG_Town001.swf"))
			{
                _mode = MODE_READY;
				//テスト クリップを生成する
				makeClip("EventBG_Town001.swf", "EventBG", 30, 30, 0, 0);
			}
			break;
		}
	}
}
