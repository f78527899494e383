/*
 * ProfileMonster subtype whose updateTrait rebuilds the trait list and its offsets.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

public class TraitSelectMonsProf : ProfileMonster
{
	public TraitSelectMonsProf(){
	}
	public void updateTrait(ArrayList aTrait){
		_updateTrait( aTrait );
		updateTraitOffset( true );
	}
}
