/*
 * Holds the display fields shared by every reference book entry, with virtual properties over
 * protected fields that subclasses fill in their own create. The base create only sets a name and
 * clears the hatena flag. isMonster returns false here, so filters can tell a base entry from a
 * monster entry.
 */
using System;
using System.Collections;

//
// 図鑑情報ベースクラス
//
public class ReferenceBookInfoBase {

	protected Int32 	 		_id				= 0;
	protected bool				_bIsHatena		= false;
	protected Int32				_number			= 0;
	protected Int32				_bornTime		= 0;
	protected string	 		_name			= string.Empty;
	/// <summary>
	/// Unlike the other strings it starts as null, not string.Empty.
	/// </summary>
	protected string			_trivia			= null;
	protected bool				_bIsNew			= false;
	protected string			_kana			= string.Empty;
	protected ArrayList			_aResourceFileNames = new ArrayList();
	
	//
	// コンストラクタ
	//
	public ReferenceBookInfoBase() {}
	
	//
	// 生成
	//
	public static ReferenceBookInfoBase create( string name )
	{
		ReferenceBookInfoBase self = new ReferenceBookInfoBase();		
		self._name		= AScomp.toString( name );
		self._bIsHatena = false;
		return self;
	}
	
	//
	// 図鑑id
	//		
	public virtual Int32 m_id {
		get { return _id; }
	}
	
	//
	// ？かどうか取得
	//
	public virtual bool m_bIsHatena {
		get { return _bIsHatena; }
		set { _bIsHatena = value; }
	}
	
	//
	// 図鑑番号
	//		
	public virtual Int32 m_number {
		get { return _number; }
	}
	
	//
	// 名前取得
	//	
	public virtual string m_name {
		get { return _name; }
	}
	
	//
	// リソースファイル名取得
	//		
	public virtual ArrayList m_aResourceFileNames {
		// Returns a shallow copy, so callers cannot add or remove names in the entry's own list.
		get { return (_aResourceFileNames.Clone() as ArrayList); }
	}
	
	//
	// 図鑑の新規アイテムかどうか取得
	//
	public virtual bool m_bIsNew {
		get { return _bIsNew; }
	}
	
	//
	// 豆知識取得
	//
	public virtual string m_trivia {
		get { return _trivia; }
	}
	
	//
	// 読みがな取得
	//
	public virtual string m_kana {
		get { return _kana; }
	}
	
	//
	// 発見時間
	//
	public virtual Int32 m_bornTime {
		get { return _bornTime; }
	}
	
	//
	// モンスター情報か判定
	//
	public virtual bool isMonster(){
		return false;
	}
}
