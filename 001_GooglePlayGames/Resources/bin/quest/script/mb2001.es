# The bar's quest 1 (quest/eq0001.xml): BarMenu2 starts it when the quest is chosen; the bar sends
# the order (3200) and answers 0 when the server took it.
BARMESSAGE(0, "", "A letter for the Old Well keeper. Will you carry it?");
i1 = BARSENDACCEPTPROTOCOL(1);
if (i1 == 0) {
	BARMESSAGE(0, "", "Thank you. The Old Well lies past the Green Plains.");
}
BARCLOSEMESSAGEWINDOW();
