/*
 * Shows the quest-failed caption with a help title and one tip picked at random from the XML tips
 * file. The tips offered depend on the failure reason.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class BattleFailedCaption : EffectCaption {

	public enum FAIL_STATE {
		ANNIHILATION = 0,
		CARRIAGE_DAMEGED,
		NONE,
	}

	public BattleFailedCaption(MovieClip mc, DisplayObjectContainer parent, AsPoint pos, int loopCount, FAIL_STATE failState) : base(mc, parent, pos, loopCount) {
		XMLNode xml = ResourceManager.getInstance().createXml(m_xmlPath);

		// ヘルプタイトル
		TextControl.setIdText(_mcEffect.getChildByTree("helpWindowMc.hintTitleMc.textDt"), 1364, false, true);
		_setText(xml,failState);
	}

	public static string m_xmlPath {
		get { return "parameter/QuestFailedTipsInfo.xml"; }
	}

	public static string getFailMessage(XMLNode xml,FAIL_STATE failState)
	{
		string[] failString = { "@annihilation", "@carriageDamaged" };
		// The enum value is used as the array index, so only ANNIHILATION and CARRIAGE_DAMEGED map
		// to an attribute name.
		string failMethodName = failString[(int)failState];
		List<string> messageList = new List<string>();
		foreach(XMLNode x in xml["Tips"] as XMLNodeList) {
			// A tip is kept only when its attribute for this reason is the string "true"; "[br]"
			// in the message becomes a line break.
			if((string)x[failMethodName] == "true") {
				messageList.Add(((string)x["@message"]).Replace("[br]", "\n"));
			}
		}
		ZnRandom rand = new ZnRandom();
		var num = rand.getRange16(0,messageList.Count - 1);
		return messageList[num];
	}

	private void _setText(XMLNode xml,FAIL_STATE failState)
	{
		TextControl.setText(_mcEffect.getChildByTree("helpWindowMc.textMc.textDt"), getFailMessage(xml,failState), false, true);
	}
}
