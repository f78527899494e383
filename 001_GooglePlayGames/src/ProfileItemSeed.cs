/// <summary>
/// Seed item data whose effect flag comes from the XML effect attribute. m_statusText maps each
/// known effect value to its own message id and fetches that message from MessageManager on every
/// read. Unknown values share the message used for None.
/// </summary>
public class ProfileItemSeed : ProfileItemData
{
	// 種の効果フラグ
	public int m_statusId = 0;
	public string m_statusText {
		get {
            int msgId = (35);
			switch ( m_statusId ) {
				case (int)EvolutionChartData.Item.Effect.None:   msgId = (35); break;
				case (int)EvolutionChartData.Item.Effect.Male:   msgId = (36); break;
				case (int)EvolutionChartData.Item.Effect.Female: msgId = (37); break;
				case (int)EvolutionChartData.Item.Effect.Boost:  msgId = (38); break;
				case (int)EvolutionChartData.Item.Effect.Kodama: msgId = (39); break;
                case (int)EvolutionChartData.Item.Effect.EV:     msgId = (40); break;
				default:                                    msgId = (35); break;
			}

			return MessageManager.getInstance().getMessage( msgId );
		}
	}

	public override void setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );

		m_statusId = AScomp.toInt( dataXml["@effect"] );
	}
}
