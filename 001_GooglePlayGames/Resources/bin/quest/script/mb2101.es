# The end of the bar's quest 1 (quest/eq0001.xml, its phase's endScriptC): QuestFinishTask starts it
# once the server reports the letter delivered at the Old Well; the quest is cleared (3250), which pays
# its reward (RewardGold 50): once the clear is taken (the quest's state 3), the client adds it too.
MESPRINT("Barkeeper", -1, "The Old Well's keeper got your letter. Here is your reward.");
i1 = EQUESTFINISHDELIVERY(1);
if (EQUESTGETSTATUS(1) == 3) {
	ADDGOLD(50);
}
MESCLOSE();
