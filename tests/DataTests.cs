using System.Collections;
using System.Reflection;
using Xunit;

// The singletons (managers, ResourceManager, InputManager, the sound manager) are shared by every
// test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The data model and the data files: a monster as the server sends it, mails, XML tables, the
// screens' number formatting and the wire format of the server protocol.
public class DataTests
{
	// A species table as parameter/MonsterParameter.xml holds it.
	const string SPECIES_XML =
		"<MonsterParameter>" +
		"<Monster id=\"3\" name=\"Blue Slime\" swf=\"m003.swf\" tribe=\"1\" rank=\"2\" cost=\"5\" resists=\"1,1,1,1,1,1,1,1,1,1,1\" traits=\"\" passiveId=\"0\"/>" +
		"<Monster id=\"4\" name=\"NoArt\" swf=\"\"/>" +
		"</MonsterParameter>";

	// An XmlLoader that has already read its file, as ResourceManager hands it to the callback.
	class LoadedXml : XmlLoader
	{
		public LoadedXml(string xml) { _xml = new XMLParser().Parse(xml); }
	}

	static void loadSpecies()
	{
		SkillManager.getInstance().initialize();
		ProfileMonsterSpeciesManager manager = ProfileMonsterSpeciesManager.getInstance();
		typeof(ProfileMonsterSpeciesManager).GetMethod("_cbEndLoadXml", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(manager, new object[] { new LoadedXml(SPECIES_XML) });
	}

	static Hashtable stats(int hp, int mp, int atk, int def, int agl, int intel)
	{
		return new Hashtable { { "HP", hp }, { "MP", mp }, { "Atk", atk }, { "Def", def }, { "Agl", agl }, { "Int", intel } };
	}

	[Fact]
	public void MonsterFromServerGivesStatusTotalsAndSkills()
	{
		loadSpecies();
		Hashtable data = stats(100, 40, 30, 20, 10, 5);
		data["id"] = 77; data["speciesId"] = 3; data["nick"] = ""; data["level"] = 12; data["rank"] = 2;
		data["Crt"] = 1.5; data["Ddg"] = 2.0;
		data["bonus"] = stats(10, 4, 3, 2, 1, 0);
		data["aParameterDetail"] = new ArrayList { stats(0, 0, 0, 0, 0, 0), stats(5, 5, 5, 5, 5, 5) };
		data["equipStatus"] = stats(0, 0, 7, 0, 0, 0);
		data["aSkill"] = new ArrayList {
			new Hashtable { { "id", 11 }, { "level", 1 }, { "roots", 0 } },
			new Hashtable { { "id", 12 }, { "level", 20 }, { "roots", 1 } } };
		data["aPermitSkill"] = new ArrayList { false };

		ProfileMonster mons = new ProfileMonster();
		mons.setProfile(data);

		// Totals: grown base + bonus + seed bonus (aParameterDetail[1]) + equipment.
		Assert.Equal(115, mons.m_totalHp);
		Assert.Equal(45, mons.m_totalAtk);
		Assert.Equal(10, mons.m_totalInt);
		// No nowHP from the server: full HP and MP.
		Assert.Equal(115, mons.m_nowHp);
		Assert.Equal(49, mons.m_nowMp);
		// An empty nick shows the species name (spaces dropped).
		Assert.Equal("BlueSlime", mons.m_nick);
		Assert.True(mons.m_bDefaultNick);
		// Skills in server order; a skill past the permit list is permitted.
		Assert.Equal(new[] { 11, 12 }, new[] { ((ProfileMonsterSkill)mons.m_aMonsSkill[0]).m_skillId, ((ProfileMonsterSkill)mons.m_aMonsSkill[1]).m_skillId });
		Assert.False(mons.isSkillPermit((ProfileMonsterSkill)mons.m_aMonsSkill[0]));
		Assert.True(mons.isSkillPermit((ProfileMonsterSkill)mons.m_aMonsSkill[1]));
		// Only the skill learned by level 12 counts as learned.
		mons.captureMonsSkill();
		Assert.Equal(new ArrayList { false, false }, mons.diffCaptureMonsSkill());
	}

	[Fact]
	public void DeadMonsterStartsAtZeroHpAndALevelUpKeepsTheChecksum()
	{
		loadSpecies();
		Hashtable data = stats(100, 40, 30, 20, 10, 5);
		data["speciesId"] = 3; data["bDead"] = true; data["nick"] = "Bob";
		ProfileMonster mons = new ProfileMonster();
		mons.setProfile(data);
		Assert.Equal(0, mons.m_nowHp);
		Assert.Equal("Bob", mons.m_nick);
		Assert.Equal(0, mons.memoryCheck());

		// A level-up from the journey keeps the checksum in step.
		mons.setBjLevelup(new ProfileJourneyLevelupParam { level = 13, ofsHp = 6 }, 500);
		Assert.Equal(106, mons.m_totalHp);
		Assert.Equal(0, mons.memoryCheck());
	}

	[Fact]
	public void MailboxTakesPresentsWithPackedItemIds()
	{
		MailboxManager box = new MailboxManager();
		box.setMails(new ArrayList {
			new Hashtable { { "idx", 1 }, { "presentCategory", 0 }, { "itemCategory", 5 }, { "itemId", 3 }, { "itemNum", 2 }, { "receiveExpireTime", -1 } },
			new Hashtable { { "idx", 2 }, { "presentCategory", 1 }, { "itemNum", 500 }, { "receiveExpireTime", -1 } },
			new Hashtable { { "idx", 3 }, { "presentCategory", 1 }, { "itemNum", 250 }, { "receiveExpireTime", -1 } },
			new Hashtable { { "idx", 4 }, { "presentCategory", 1 }, { "itemNum", 9 }, { "receiveExpireTime", 1000 } },
		});
		// A mail past its receive deadline is dropped.
		Assert.Null(box.getMailFromID(4));

		MailInfo item = box.getMailFromID(1);
		Assert.Equal(5, item.m_item.item.m_category);
		Assert.Equal((5 << 16) | 3, item.m_item.item.m_itemId);
		Assert.Equal(2, item.m_item.num);

		// Gold is the virtual gold item, whose packed id splits and joins back to itself.
		MailInfo gold = box.getMailFromID(2);
		Assert.Equal(ProfileItemInventory.VIRTUAL_ITEM.GOLD, gold.m_item.item.m_itemId);
		Assert.True(gold.m_item.item.isEqual(ItemSpec.getSpecFromId(ProfileItemInventory.VIRTUAL_ITEM.GOLD)));

		// Listing received presents merges the two gold mails into one entry.
		ArrayList list = new ArrayList();
		MailInfo.addMultiMailArray(list, item);
		MailInfo.addMultiMailArray(list, gold);
		MailInfo.addMultiMailArray(list, box.getMailFromID(3));
		Assert.Equal(2, list.Count);
		Assert.Equal(750, ((MailInfo)list[1]).m_gold);
		Assert.Equal(750, ((MailInfo)list[1]).m_item.num);
	}

	[Fact]
	public void ScreensFormatNumbersFullWidthAndGrouped()
	{
		Assert.Equal("１２　ＡＢ", ZnUtils.str2zenkaku("12 AB"));
		Assert.Equal("12 AB", ZnUtils.str2hankaku("１２　ＡＢ"));
		Assert.Equal("－３０５", ZnUtils.int2zen(-305));
		Assert.Equal("1,234,567", ZnUtils.numberPlusStringComma(1234567));
		Assert.Equal("-1,000", ZnUtils.numberPlusStringComma(-1000));
	}

	[Fact]
	public void CloneCopiesTheWholeTree()
	{
		Hashtable src = new Hashtable { { "aList", new ArrayList { 1, new Hashtable { { "name", "a" } } } }, { "n", 3 } };
		Hashtable copy = (Hashtable)ZnUtils.clone(src);
		((Hashtable)((ArrayList)copy["aList"])[1])["name"] = "b";
		((ArrayList)copy["aList"]).Add(2);

		Assert.Equal("a", ((Hashtable)((ArrayList)src["aList"])[1])["name"]);
		Assert.Equal(2, ((ArrayList)src["aList"]).Count);
		Assert.Equal(3, copy["n"]);
	}

	[Fact]
	public void XmlTableReadsAttributesPathsAndChildOrder()
	{
		XMLNode root = new XMLParser().Parse(
			"\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<Root><Bgm><Param fileName=\"bgm/title\" volume=\"0.8\"/><Param fileName=\"bgm/map\"/></Bgm>" +
			"<Se/><Bgm><Param fileName=\"bgm/boss\"/></Bgm></Root>");

		Assert.Equal("Root", root.localName());
		// elements("Bgm").xml(0) is the first <Bgm>, as SoundData reads it.
		XMLNodeList param = root.elements("Bgm").xml(0).elements("Param");
		Assert.Equal(2, param.length());
		Assert.Equal("0.8", param.xml(0).attribute("volume"));
		Assert.Null(param.xml(1).attribute("volume"));
		Assert.Null(param.xml(2));
		Assert.Equal("bgm/map", root.GetValue("Bgm>0>Param>1>@fileName"));
		Assert.Equal("bgm/boss", root.GetNodeList("Bgm>1>Param").attribute("fileName"));
		// children() keeps document order across tag names; child(i) is the i-th of them.
		XMLNodeList children = root.children();
		Assert.Equal(new[] { "Bgm", "Se", "Bgm" }, new[] { children.xml(0).localName(), children.xml(1).localName(), children.xml(2).localName() });
		Assert.Equal("Se", root.child(1).xml(0).localName());
		Assert.Equal(0, root.child(3).length());
	}

	[Fact]
	public void WireFormatRoundTripsThroughCompression()
	{
		Hashtable send = new Hashtable {
			{ "protocolId", 1021 }, { "name", "スライム" }, { "rate", 0.5 }, { "bFlag", true }, { "none", null },
			{ "aMons", new ArrayList { 1, "two", new ArrayList { -3 }, new Hashtable { { "id", 4 } } } },
			{ "nested", new Hashtable { { "x", 9 } } },
		};
		for (int i = 0; i < 20; i++) {
			// NetSender serialises with the dummy entry, then compresses; the receiver uncompresses.
			ByteArray data = BinSerializer.serialize(send, true);
			ByteArray packed = new ByteArray();
			packed.writeBytes(data);
			packed.compress();
			packed.uncompress();

			Hashtable got = (Hashtable)BinSerializer.deserialize(packed);
			Assert.Equal(send.Count, got.Count);
			Assert.Equal("スライム", got["name"]);
			Assert.Equal(0.5, got["rate"]);
			Assert.Equal(true, got["bFlag"]);
			Assert.Null(got["none"]);
			ArrayList aMons = (ArrayList)got["aMons"];
			Assert.Equal(new object[] { 1, "two" }, new[] { aMons[0], aMons[1] });
			Assert.Equal(-3, ((ArrayList)aMons[2])[0]);
			Assert.Equal(4, ((Hashtable)aMons[3])["id"]);
			Assert.Equal(9, ((Hashtable)got["nested"])["x"]);
		}
	}

	[Fact]
	public void DeserialiseRejectsAnUnknownType()
	{
		ByteArray bad = new ByteArray();
		bad.writeByte(7);
		bad.position = 0;
		Assert.ThrowsAny<System.Exception>(() => BinSerializer.deserialize(bad));
	}

	[Fact]
	public void SerializedDatesReadBack()
	{
		AsDate date = Serializer.unserialize("s:31:\"Tue, 05 Mar 2013 12 34 56 +0900\";") as AsDate;
		Assert.Equal(1362454496000L, date.time);
		// A date is written as its text, its length in UTF-8 bytes as a string's (ja-JP names days and months in kanji).
		System.Globalization.CultureInfo kept = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
		try { Assert.Equal(date.toString(), Serializer.unserialize(Serializer.serialize(date))); }
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = kept; }
	}

	[Fact]
	public void SerializedTextOutsideTheBasicPlaneCountsItsUtf8Bytes()
	{
		// An emoji is one code point of 4 bytes, written in two UTF-16 halves.
		Assert.Equal("s:5:\"\U0001F600a\";", Serializer.serialize("\U0001F600a"));
		Assert.Equal(new ArrayList { "\U0001F600a", 7 }, Serializer.unserialize("a:2:{i:0;s:5:\"\U0001F600a\";i:1;i:7;}"));
	}
}
