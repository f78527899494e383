/// <summary>
/// Item data that also reads the icon attribute into m_swfFile.
/// </summary>
public class ProfileItemVirtual : ProfileItemData
{
	// SWFファイル名
	public string m_swfFile;
	
	public override void setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );

		m_swfFile = AScomp.toString( dataXml["@icon"] );
	}
}
