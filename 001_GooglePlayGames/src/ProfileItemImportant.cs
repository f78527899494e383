/// <summary>
/// Item data with no extra fields; setXml only runs the base loading.
/// </summary>
public class ProfileItemImportant : ProfileItemData
{
	
	public override void setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );
	}
}
