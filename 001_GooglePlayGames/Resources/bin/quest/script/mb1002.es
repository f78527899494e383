# The town at the map's entrance: AreaMapCityMenu starts it when the caravan enters (trigger 204,
# the town's place id as its parameter).
MESPRINT("Guide", -1, "This is the first town on the road.\nThe shop and the church are open to travellers.");
CHRPRINT(2, 512, 288, "Welcome, traveller. Rest here as long as you like.");
CHRCLOSE();
MESCLOSE();
PAIRINGCALL(1);
