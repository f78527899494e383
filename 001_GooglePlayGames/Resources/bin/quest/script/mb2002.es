# The bar's quest 2 (quest/eq0002.xml): BarMenu2 starts it when the quest is chosen; the bar sends
# the order (3200) and answers 0 when the server took it.
BARMESSAGE(0, "", "Blue Jellies block the Plains Road. Can you drive off three?");
i1 = BARSENDACCEPTPROTOCOL(2);
if (i1 == 0) {
	BARMESSAGE(0, "", "Good luck on the road.");
}
BARCLOSEMESSAGEWINDOW();
