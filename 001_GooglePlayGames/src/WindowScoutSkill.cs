// スキル表示.
public class WindowScoutSkill : WindowItem {
    private pumpkin.display.MovieClip _skillMc;


    // .ctor.
    public WindowScoutSkill( ProfileMonster profMons, ProfileMonsterSkill monsSkill, int resultId, bool bMargin ) {

        // スキルMC.
        pumpkin.display.MovieClip skillMc
            = ResourceManager.getInstance().createResource( "skillgetMc", "UserInterface/UI_Window.swf" );
        // Stays 0 for an invisible row, so a row without a profile takes no height.
        float stopPt = 0f;
        if ( profMons != null ) {
            skillMc.visible = true;

            // Lv.
            string  text = MessageManager.getInstance().getMessage( 212 )+ZnUtils.str2zenkaku( Printf.printf("%2d", 1) );
            TextControl.setText( skillMc.getChildByTree("skillLvMc.textDt"), text, false, true );
            // The height is measured right after the level text is set, before the final texts,
            // and becomes the row height.
            stopPt = skillMc.height;

            // テキスト.
            string skillName;
            string skillLvMessage = null;
            if ( monsSkill != null ) {
                skillName = monsSkill.m_skillParam.m_name;
                // Only roots 0, 1 and 2 set a level text; any other value leaves it null.
                switch ( monsSkill.m_roots ) {
                    case 0:    // 初期.
                        skillLvMessage = MessageManager.getInstance().getMessage( 113 );
                        break;

                    case 2:    // スカウト.
                        skillLvMessage = MessageManager.getInstance().getMessage( 114 );
                        break;
                    
                    case 1:   // 基本.
                        // The level is padded to two digits and made full-width, in the same
                        // format as the placeholder level above.
                        skillLvMessage = MessageManager.getInstance().getMessage( 212 )+ZnUtils.str2zenkaku( Printf.printf("%2d", monsSkill.m_level) );
                        break;
                }
            } else {
                // A row with a profile but no skill shows placeholder name and level texts.
                skillName     = "　"+MessageManager.getInstance().getMessage( 63 );     // なし
                skillLvMessage = MessageManager.getInstance().getMessage( 62 );  // 空き
            }
            TextControl.setText( skillMc.getChildByTree("skillLvMc.textDt"), skillLvMessage, false, true );
            TextControl.setText( skillMc.getChildByTree("skillNameMc.textDt"), skillName, false, true );

        } else {
            skillMc.visible = false;
        }
        addChild( skillMc );
        _skillMc = skillMc;


        _size.x = _skillMc.width;
        _size.y = stopPt;

        // With margins, each row is 2 shorter, so an invisible row gets a height of -2.
        if ( bMargin )  _size.y -= 2;

        _bRearrangement = true;
    }

    // 有効・無効の切り替え.
    public override void enable( bool bEnable ) {
        if ( bEnable ) {
            _skillMc.alpha = 1f;
        } else {
            // Disabled rows are drawn at half opacity before the base class handles the rest.
            _skillMc.alpha = 0.5f;
        }
        base.enable( bEnable );
    }
}
