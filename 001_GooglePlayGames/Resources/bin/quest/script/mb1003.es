# Home after the first town: HomeMenuProcess starts it (trigger 1400) once the town's script ended.
MESPRINT("Guide", -1, "Welcome home. Your monsters rest here between journeys.");
CREATESELECTWINDOW();
ADDSELECTWINDOW(1, "Open the map");
ADDSELECTWINDOW(2, "Stay at home");
i1 = EXECSELECTWINDOW(400, 200);
if (i1 == 1) {
	MESPRINT("Guide", -1, "The map is under the parade button.");
} else {
	MESPRINT("Guide", -1, "Rest well.");
}
MESCLOSE();
PAIRINGCALL(i1);
