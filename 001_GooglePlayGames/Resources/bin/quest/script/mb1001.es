# The new game's opening: EventProcess starts it after name input (trigger 50).
MESPRINT("Guide", -1, "Welcome to the land of monsters.\nA caravan sets out from your home today.");
CHRPRINT(1, 512, 288, "I am the caravan's guide. Monsters you meet may join you on the road.");
CHRCLOSE();
MESPRINT("Guide", -1, "Shall we set out at once?");
i1 = YESNOSELECTEX("Set out", "Tell me more");
if (i1 == 1) {
	MESPRINT("Guide", -1, "Then off we go. Your home is the caravan's first stop.");
} else {
	MESPRINT("Guide", -1, "Your monsters fight by your side and rest at home.\nFrom home, the map leads to towns and fields.");
}
MESCLOSE();
PAIRINGCALL(i1);
