/*
 * Extends EventDispatcher so each added listener is also recorded per event type and capture flag,
 * letting release or removeAllEventListener detach them all at once. Each type maps to a Hashtable
 * with "true" and "false" ArrayLists chosen by useCapture. Add keeps one record per listener,
 * remove drops it with ArrayList.Remove, and both still forward to the base dispatcher.
 */
using System;
using System.Collections;
using pumpkin.events;

/**
 * EventDispatcherクラスに、登録したリスナーを記録し
 * 一括で削除できる挙動を追加したもの。
 */
public class EventDispatcherEx : EventDispatcher {
	private Hashtable _hhaListener;
	/**
	 * コンストラクタ
	 */
	public EventDispatcherEx() {
		_hhaListener = new Hashtable();
	}
	/**
	 * 強制破棄時に、登録済みのリスナーを全て削除する。
	 */
	public virtual void release() {
		removeAllEventListener();
	}
	/**
	 * リスナーを記録するaddEventListener。
	 * 効率が悪いからやめたほうがいいよ！
	 */
	public override Boolean addEventListener(String type, 
	  EventDispatcher.EventCallback listener, Boolean useCapture = false) {
	    
		// Both capture groups are created together on the first add for a type, so later lookups
		// with either flag find a list.
		if (null == _hhaListener[type]) {
			var tempTable = new Hashtable();
      tempTable.Add("true",  new ArrayList());
      tempTable.Add("false",  new ArrayList());
			_hhaListener[type] = tempTable;
		}

		// リスナー関数が登録済みでないか
		// 見るテーブル。
		bool isTrue = useCapture.ToString().ToLower() == "true";
		var group = (_hhaListener[type] as Hashtable)[isTrue.ToString().ToLower()] as ArrayList;
		
		// Overwriting instead of appending keeps the record free of duplicates, so
		// removeAllEventListener calls the base removal once per listener.
		int idx = AScomp.indexOf( group, listener );
		if(idx >= 0)
		{
			// 登録済み扱い関数番号なので、上書きしておく
			group[idx] = listener;
		}
		else
		{
			// 未登録リスナー扱いなので、追加しておく
			group.Add( listener );
		}
		// 本家呼び出し
		return base.addEventListener(type, listener, useCapture);
	}
	/**
	 * リスナーの記録も消すremoveEventListener。
	 * 効率が悪いからやめたほうがいいよ！
	 */
	public override Boolean removeEventListener(String type, 
	  EventDispatcher.EventCallback listener, Boolean useCapture = false) {
		// A type never added skips the record but is still forwarded to the base.
		if (null != _hhaListener[type]) {
			// リスナー関数が登録済みでないか
			// 見るテーブル。
			bool isTrue = useCapture.ToString().ToLower() == "true";
			var group = (_hhaListener[type] as Hashtable)[ isTrue.ToString().ToLower()] as ArrayList;
			group.Remove( listener );
			// もし、配列が空になったとしても、
			// テーブルは見っともないかもしれないけれど、
			// 削除してあげたりしない。何度も確保！解放！やらないために。
		}

		// 本家呼び出し
		return base.removeEventListener(type, listener, useCapture);
	}
	/**
	 * 記録済みのリスナーを全て削除する。
	 * 効率が悪いからやめたほうがいいよ！
	 */
	public void removeAllEventListener () {
		foreach (String type in _hhaListener.Keys) {
			foreach(String CPT in (_hhaListener[type] as Hashtable).Keys){
				var group = (_hhaListener[type] as Hashtable)[CPT] as ArrayList;
				// Calls base.removeEventListener, not the override, so the ArrayLists are not
				// modified while enumerated, which would make foreach throw; the record is cleared
				// only afterwards.
				foreach (EventDispatcher.EventCallback listener in group ) {
					bool isTrue = (CPT == "true");
					base.removeEventListener( type, listener, isTrue );
				}
			}
		}
		_hhaListener.Clear();	
	}
}
