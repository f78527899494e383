/*
 * Declares what an item user must supply: HP and MP maxima, a yes/no check by item category and
 * id, and five item effects. Each effect takes an amount, a use count, an effect parent and an
 * EffectManager.
 */
using pumpkin.display;
using System.Collections;

public interface IItemUsable {
	int getHpMax();
	int getMpMax();
	bool bCanUseItem(int itemCategory, int itemId);
	void useItemHealHp(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng);
	void useItemHealMp(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng);
	void useItemCure(ArrayList aCondId, int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng);
	void useItemTensionUp(int tension, int numUse, DisplayObjectContainer effParent, EffectManager effMng);
	void useItemRevival(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng);
}
