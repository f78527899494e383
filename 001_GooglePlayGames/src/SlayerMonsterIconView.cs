/*
 * Shows icons for the monsters in an ISlayerMonster's m_dispMonsIdPerDic inside a MovieClip. The
 * clip stays hidden when there are none. Otherwise it stops at a label named after the count and
 * fills the child clips monster1Mc, monster2Mc and so on with each monster's icon and a message
 * built from its string. release() frees the loaded images and detaches the clip.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;


public class SlayerMonsterIconView
{
	private pumpkin.display.MovieClip _baseMc;

	private ISlayerMonster _slayerMonster;

	private List<PngImageLoader> _pngList;

	public SlayerMonsterIconView( pumpkin.display.MovieClip baseMc, ISlayerMonster param )
	{
		_baseMc = baseMc;
		_slayerMonster = param;

		this._initIconList();
	}

	public void release()
	{
		if ( _pngList != null ) {
			_pngList.ForEach( (a) => { a.release(); } );
		}
		_pngList = null;
		_baseMc = ZnUtils.removeParent( this._baseMc );
		_slayerMonster = null;
	}

	private void _initIconList()
	{
		_baseMc.visible = false;

		// Null settings or an empty dictionary leave the clip hidden and _pngList null, a case
		// that release() checks for.
		if ( _slayerMonster == null || ( _slayerMonster != null && _slayerMonster.m_dispMonsIdPerDic.Count == 0 ) ) {
			return;
		}

		_baseMc.visible = true;
		ZnUtils.StopLabel( _baseMc, _slayerMonster.m_dispMonsIdPerDic.Count.ToString() );

		List<int> monsId = new List<int>( _slayerMonster.m_dispMonsIdPerDic.Keys );
		
		_pngList = new List<PngImageLoader>();

		// The loop has no upper bound and ends at the first missing monsterNMc child. With 3
		// monsters and 5 slots, slots 4 and 5 are hidden.
		for ( int i = 0; ; i++ ) {
			pumpkin.display.MovieClip monsterMc = _baseMc.getChildByTree( string.Format("monster{0}Mc",i+1) ) as pumpkin.display.MovieClip;
			
			if ( monsterMc == null ) { break; }

			monsterMc.visible = monsId.Count > i;
			if( monsterMc.visible == false )
			{
				continue;
			}
			string text = _slayerMonster.m_dispMonsIdPerDic[ monsId[i] ];

            ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsId[i]);

			var png = new PngImageLoader( "monsterIcon/" + species.m_imageName, ( _png ) => {
			} );

			pumpkin.display.MovieClip monstersMask = monsterMc.getChildByTree( "monsters.monstersMask" ) as pumpkin.display.MovieClip;
			png.setIconSize( (int)monstersMask.width );
			monstersMask.visible = false;

			(monsterMc.getChildByName( "monsters" ) as pumpkin.display.MovieClip).addChild( png );

			TextControl.setText( monsterMc.getChildByTree( "effectTextMc.textDt" ), string.Format( MessageManager.getInstance().getMessage( "slm_002" ), text ), false, true );

			_pngList.Add( png );
		}
	}
}
