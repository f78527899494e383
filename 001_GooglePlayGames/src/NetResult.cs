/*
 * Carries a protocol id, error code and data table; clone and cloneToHashtable pass the data
 * through ZnUtils.clone instead of handing out the stored reference.
 */
using System.Collections;

public class NetResult  {
	public int protocolId;
	public int errorCode;
	public Hashtable data;
	
	public NetResult(int id = 0, int code = 0) {
		protocolId = id;
		errorCode = code;
		data = null;
	}
	
	public NetResult clone() {
		return new NetResult(protocolId, errorCode) { data = ZnUtils.clone(data) as Hashtable };
	}
	
	public Hashtable cloneToHashtable() {
		var newDic = new Hashtable();
		newDic["protocolId"] = protocolId;
		newDic["errorCode"] = errorCode;
		newDic["data"] = ZnUtils.clone(data);
		return newDic;
	}
}
