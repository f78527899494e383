/// <summary>
/// Computes the standard reflected CRC-32 (polynomial 0xEDB88320) over a ByteArray, using a
/// 256-entry table built lazily on first use and shared by all callers.
/// </summary>
public class Crc32{

  //---CRC32テーブル
  protected static uint[] _aCrcTbl;

  //--- コンストラクタ
  public Crc32() {
  }
  //--- CRCを計算しUINTで返す
  public static uint calc(ByteArray data){
    // Starts from 0xFFFFFFFF and XORs the result with it at the end.
    uint crc=uint.MaxValue;
    return _updateCrc(crc,data)^crc;
  }  

  //--- CRCテーブルを生成 
  private static void _makeCrcTable() {
    if(_aCrcTbl!=null) return;
    _aCrcTbl=new uint[256];
    uint count=0;
    while(count<256){
      uint crc=count;
      for(int i=0;i<8;i++){
        if((crc&1)!=0){
          crc=0xEDB88320U^(crc>>1);
        }else{
          crc=crc>>1;
        }
      }
      _aCrcTbl[count]=crc;
      count++;
    }
  }
  //--- CRCを計算し更新
  private static uint _updateCrc(uint crc,ByteArray data){
    _makeCrcTable();
    for(int i=0;i<data.length;i++){
      crc=_aCrcTbl[(crc^data.bytes[i])&0xff] ^ (crc>>8);
    }
    return crc;
  }
}
