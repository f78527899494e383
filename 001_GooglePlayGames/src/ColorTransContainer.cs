/*
 * Keeps keyed color transforms in a list ordered by descending priority and combines them on
 * demand. setColorTrans replaces or removes the entry for a key. concatAllColorTrans folds each
 * stored transform, front to back, into a fresh identity ColorTransform via AScomp.concat. Entries
 * hold their own copies of the transforms passed in.
 */
using System.Collections;
using pumpkin.geom;//ColorTransformクラスを使うため
public class ColorTransContainer{
  protected ArrayList _aCtInfo;
  
  public ColorTransContainer(){
    _aCtInfo=new ArrayList();
  }	

  public void release(){
    _aCtInfo=null;
  }

  public void clear(){
    _aCtInfo.Clear();
  }
  
  //--- カラートランスフォームをセットする
  //_key... キー オブジェクト型 primitive型の場合比較出来ないので、初期設定を分離化
  //ct... パレットの色の変換量
  // priority... カラートランスフォームの優先度 大きな値の方が強い
  /** UpData */
  public void setColorTrans(object key, ColorTransform ct, int priority=0){
    int keyIdx = _findKeyIdx(key);
    CtInfo oldCtInfo = null;
    if (0<=keyIdx) {
      ArrayList list = AScomp.splice(_aCtInfo,keyIdx,1,null);
      CtInfo ctInfo = list[0] as CtInfo;
      oldCtInfo = ctInfo;
    }

    // The old entry is already removed, so a null ct deletes the key; a null ct with an unknown
    // key does nothing.
    if (ct==null) return;//indexかつnullの場合はクリア	
    
    // リストに新規登録
    CtInfo newCtInfo = new CtInfo(key,ct,priority);
    // The same key with unchanged priority returns to its old slot, keeping its place among equal
    // priorities.
    if(oldCtInfo != null && oldCtInfo.m_priority == newCtInfo.m_priority){
      AScomp.splice(_aCtInfo, keyIdx, 0, newCtInfo);
      return;
    }
    
    int length = _aCtInfo.Count;
    for ( int i = 0; i < length; i ++ ) {
      CtInfo ctInfo = _aCtInfo[i] as CtInfo;
      // Otherwise it goes before the first entry whose priority is not higher, so newer entries
      // precede older ones of equal priority; e.g. priorities [5,3,1] plus 3 gives [5, new 3, 3,
      // 1].
      if ( newCtInfo.m_priority >= ctInfo.m_priority ) {
        AScomp.splice(_aCtInfo, i, 0, newCtInfo);
        return;        
      }
    }
    _aCtInfo.Add(newCtInfo);
  }
  
  //--- 登録されているカラートランスフォームを結合する
  //返り値... 結合したカラートランスフォーム
  public ColorTransform concatAllColorTrans(){
    ColorTransform ct= new ColorTransform();
    foreach (CtInfo ctInfo in _aCtInfo) {
      AScomp.concat(ct, ctInfo.m_colorTrans);
    }
    return ct;
  }
  
  //--- 通常のカラー情報かどうかを判定
  //戻り値...通常のカラー情報かどうか
  public static bool isNormalColorTrans(ColorTransform ct) {
    return (
      ct.redMultiplier==1 && ct.greenMultiplier==1 && 
      ct.blueMultiplier==1 && ct.alphaMultiplier==1 && 
      ct.redOffset==0 && ct.greenOffset==0 && 
      ct.blueOffset==0 && ct.alphaOffset==0 
      );
  }
  
  //--- キーの登録位置を探す
  //_key... キー
  protected int _findKeyIdx(object _key){
    int length=_aCtInfo.Count;
    for(int i=0; i<length; i++){
      CtInfo ctInfo=_aCtInfo[i] as CtInfo;
      bool isSameType = ( ctInfo.m_key.GetType() == _key.GetType() );
      // Keys match only on the same runtime type and on == between objects, which compares
      // references.
      if ( isSameType && ctInfo.m_key == _key)return i;
    }
    return -1;
  }

  //--- カラーコンテナ
  private class CtInfo{
    //---カラーパレット情報
    public object m_key;
    public ColorTransform m_colorTrans;
    public int m_priority;
    //--- コンストラクタ
    public CtInfo(object key=null,ColorTransform ct=null, int priority=0){
      m_key=key;
      m_priority=priority;
      //値渡し実装
      if(ct!=null){
        m_colorTrans = new ColorTransform(
        ct.redMultiplier,
        ct.greenMultiplier,
        ct.blueMultiplier,
        ct.alphaMultiplier,
        ct.redOffset,
        ct.greenOffset,
        ct.blueOffset,
        ct.alphaOffset
        );
      }else {
        m_colorTrans = new ColorTransform();
      }
    }
  }	
}
