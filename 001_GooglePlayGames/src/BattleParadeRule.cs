/*
 * Shows the parade rule panel in battle. BattleParadeRule forwards every call to one of two inner
 * implementations chosen once in its constructor: a blank one when the rule has no effects,
 * otherwise BattleParadeRuleImpl. The impl builds its clip lazily on the first startIn, with one
 * BattleParadeRuleView per effect bound to the children ruleEffect1, ruleEffect2 and so on. It
 * tears the clip and views down when the out animation finishes, and the next startIn builds them
 * again. Each view subscribes to its effect's m_eventHandler and plays the "start" label when the
 * battle is not a simulation and the effect is set to display.
 */
using UnityEngine;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class BattleParadeRule : IBattleParadeRule
{

    public static string getSwfPath()
    {
        return "UserInterface/UI_ParadeMenu.swf";
    }

    #region lifecycle
    public BattleParadeRule( DisplayObjectContainer parent, BattleParam battleParam, IParadeRule paradeRule )
    {
        // With zero effects the blank core turns every call into a no-op and no resource is
        // loaded.
        _core = paradeRule.m_effects.Count == 0 ?
                new BattleParadeRuleBlank() :
                new BattleParadeRuleImpl( parent, battleParam, paradeRule );
    }

    public void release()
    {
        _core.release();
    }
    #endregion /*lifecycle*/

    #region IBattleParadeRuleの実装
    public void startIn()
    {
        _core.startIn();
    }

    public void startOut()
    {
        _core.startOut();
    }

    public void down()
    {
        _core.down();
    }

    public void show( bool bShow )
    {
        _core.show( bShow );
    }

    public void setEnable( bool bEnable )
    {
        _core.setEnable( bEnable );
    }

    public void setEventMode( bool bEventEnable )
    {
        _core.setEventMode( bEventEnable );
    }
    #endregion /*IBattleParadeRuleの実装*/

    #region field
    private IBattleParadeRule _core;
    #endregion /*field*/

    #region inner class
    /// <summary>
    /// Every member is empty, so a rule with no effects shows and loads nothing.
    /// </summary>
    private class BattleParadeRuleBlank : IBattleParadeRule {
        #region lifecycle
        public BattleParadeRuleBlank() {
        }

        public void release() {
        }
        #endregion /*lifecycle*/

        #region IBattleParadeRuleの実装
        public void startIn() {
        }

        public void startOut() {
        }

        public void down()
        {
        }

        public void show( bool bShow ) {
        }

        public void setEnable( bool bEnable ) {
        }

        public void setEventMode( bool bEventEnable ) {
        }
        #endregion /*IBattleParadeRuleの実装*/
    }

    private class BattleParadeRuleImpl : IBattleParadeRule
    {
        #region lifecycle
        public BattleParadeRuleImpl( DisplayObjectContainer parent, BattleParam battleParam, IParadeRule paradeRule ) {
            _paradeRule = paradeRule;
            _battleParam = battleParam;
            _parent      = parent;
        }

        public void release()
        {
            _releaseClip();
            _parent = null;

            _battleParam = null;
            _paradeRule = null;
        }
        #endregion /*lifecycle*/

        #region IBattleParadeRuleの実装
        public void startIn()
        {
            // The clip exists only from a startIn until its out animation finishes, so it is
            // rebuilt here whenever it is missing.
            if( _isoClip == null ){
                _initialize();
            }

            // When m_bCanInAnim is false the call leaves the clip as it is.
            if( _isoClip.m_bCanInAnim ){
                _isoClip.startIn();
            }
        }

        public void startOut()
        {
            if( _isoClip == null ){
                return;
            }

            // If the out animation can't start now, the clip and views stay built.
            if( _isoClip.m_bCanOutAnim ){
                // Releasing in the out-animation callback also drops the views' event handlers. A
                // later startIn then rebuilds the clip from the kept _paradeRule and _parent.
                _isoClip.startOut( (iso) => {
                    _releaseClip();
                } );
            }
        }

        public void show( bool bShow )
        {
            // show(false) ends with the clip released once the out animation finishes.
            if( bShow ){                startIn();                      }
            else       {                startOut();                     }
        }

        public void down()
        {
            if( _isoClip == null ){  return;  }
            // The call does nothing before the clip is built or after an out animation has
            // released it.
            ZnUtils.playLabel( _isoClip.m_mc.getChildByTree( "parardeRuleMc" ), "down" );
        }

        /// <summary>
        /// Enabling and event mode have no effect on this panel.
        /// </summary>
        public void setEnable( bool bEnable )
        {
        }

        public void setEventMode( bool bEventEnable )
        {
        }
        #endregion /*IBattleParadeRuleの実装*/

        #region field
        private DisplayObjectContainer _parent;
        private BattleParam _battleParam;
        private InStayOutClip _isoClip;
        private IParadeRule _paradeRule;
        private List<BattleParadeRuleView> _views = new List<BattleParadeRuleView>();
        #endregion /*field*/

        #region method
        private void _initialize()
        {
            // The clip comes from "ParardeRuleSetMc" in the swf given by getSwfPath and is added
            // to the parent at once.
            _isoClip = new InStayOutClip( ResourceManager.getInstance().createResource( "ParardeRuleSetMc", BattleParadeRule.getSwfPath() ), false );
            _parent.addChild( _isoClip.m_mc );

            int index = 1;
            // The set clip is stopped at the effect count, then effect i, counted from 1, is bound
            // to child ruleEffect{i}: two effects use ruleEffect1 and ruleEffect2.
            ZnUtils.StopLabel( _isoClip.m_mc.getChildByTree( "parardeRuleMc.parardeRuleSet" ), _paradeRule.m_effects.Count);
            _paradeRule.m_effects.ForEach( (a)=>{
                    var ruleEffect
                         = _isoClip.m_mc.getChildByTree( string.Format( "parardeRuleMc.parardeRuleSet.ruleEffect{0}", index ) ) as MovieClip;
                    _views.Add( new BattleParadeRuleView( _battleParam, ruleEffect, a ) );
                    ++index;
                } );
        }

        // The views and the clip go; the rule and the parent stay for a later startIn.
        private void _releaseClip()
        {
            // Views are released first, which detaches their handlers before the clip they animate
            // is released.
            _views.ForEach( (a) => { a.release(); } );
            _views.Clear();

            // The null check lets this run both from release and from the out-animation callback.
            if( _isoClip != null ){
                _isoClip.release();
            }
            _isoClip = null;
        }
        #endregion /*method*/


        #region inner class
        private class BattleParadeRuleView {
            #region lifecycle
            public BattleParadeRuleView( BattleParam battleParam, MovieClip ruleEffect, IParadeRule paradeRule )
            {
                _battleParam = battleParam;
                _ruleEffect = ruleEffect;
                _paradeRule = paradeRule;
                // The icon is loaded from m_iconFilePath into iconSetMc; the load callback does
                // nothing.
                _pngLoader = new PngImageLoader( paradeRule.m_iconFilePath,
                            (loader) => {
                            } );
                (_ruleEffect.getChildByTree( "effectMc.iconSetMc" ) as DisplayObjectContainer).addChild( _pngLoader );

                TextControl.setText( _ruleEffect.getChildByTree( "effectMc.skillNameMc.textDt" ), paradeRule.m_dispTitle,false,true );
                TextControl.setText( _ruleEffect.getChildByTree( "effectMc.effectTextMc.textDt" ), paradeRule.m_dispText,false,true );

                // effectMc is held at the label named by m_dispTextLabel.
                ZnUtils.StopLabel( _ruleEffect.getChildByTree( "effectMc" ),paradeRule.m_dispTextLabel );

                // This subscription is undone only in release, so a view that is never released
                // stays subscribed to its rule.
                paradeRule.m_eventHandler += _onEvent;
            }

            public void release()
            {
                // Unsubscribing first keeps _onEvent from running after the fields below are
                // cleared.
                _paradeRule.m_eventHandler -= _onEvent;

                if( _pngLoader != null ) {
                    ZnUtils.removeParent( _pngLoader );
                    _pngLoader.release();
                }
                _pngLoader = null;

                _battleParam = null;
                _paradeRule  = null;
                _ruleEffect  = null;
            }
            #endregion /*lifecycle*/

            #region field
            private BattleParam _battleParam;
            private MovieClip _ruleEffect; 
            private PngImageLoader _pngLoader;
            private IParadeRule _paradeRule;
            #endregion /*field*/

            #region method
            private void _onEvent()
            {
                // Simulated battle calculations fire the event without any animation.
                if( _battleParam.m_bCalcSimulate == false  &&
                    _paradeRule.m_bDispEffect == true ) {
                    ZnUtils.playLabel( _ruleEffect, "start" );
                }
            }
            #endregion /*method*/
        }
        #endregion /*inner class*/
    }
    #endregion /*inner class*/
}
