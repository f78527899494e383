# The story's event boss at Old Well: AreaMap starts it when the map opens with the caravan there
# (trigger 202, the camp's place id). AMBOSSBATTLEDIRECT (295, the boss's camp by place id: Old Well,
# 1-1-3) drives the caravan to it and starts the event boss battle once the script ends
# (EventBossBattle, 5500); the server ends this script when the boss falls (5501).
MESPRINT("Guide", -1, "The old well rumbles... A Stone Guard rises to bar the way!");
i1 = YESNOSELECTEX("Fight it", "Not now");
if (i1 == 1) {
	MESPRINT("Guide", -1, "Stand firm, everyone!");
	MESCLOSE();
	AMBOSSBATTLEDIRECT(65795);
} else {
	MESPRINT("Guide", -1, "It will wait here for us.");
	MESCLOSE();
}
