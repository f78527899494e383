/*
 * Holds timing, distance and clip-name constants for the monster synthesis animations, read for
 * example by MonsterSyntheAttackJump. Frame counts wrapped in ASutil.Calc15FrameRateTo are static
 * readonly because a method call computes them at type initialization. Plain numbers and strings
 * are compile-time const, and C# copies them into any code that uses them when that code is
 * compiled.
 */
using UnityEngine;
using pumpkin.display;
using static ZnCallback;

public class ConfigMSAnime
{

	// 待機開始
	public const float		IN_LENGTH	= 0;

	// 一覧でのアニメフレーム数
	public readonly static int	LIST_IN_FRAME		= ASutil.Calc15FrameRateTo(7);
	public readonly static int	LIST_OUT_FRAME		= ASutil.Calc15FrameRateTo(7);

	// 詳細開始
	public readonly static int	ZOOM_BEFORE_WAIT	= ASutil.Calc15FrameRateTo(8);
	public const float			ZOOM_SCALE			= 0.75f;
	public const float			ZOOM_MOVE_Y			= 60;
	public readonly static int	ZOOM_IN_FRAME		= ASutil.Calc15FrameRateTo(12);
	public readonly static int	MONSTER_IN_FRAME	= ASutil.Calc15FrameRateTo(10);

	// 詳細終了
	public readonly static int	ZOOM_OUT_FRAME		= ASutil.Calc15FrameRateTo(12);
	public readonly static int	MONSTER_OUT_FRAME	= ASutil.Calc15FrameRateTo(10);

	// 特殊テロップインウェイト
	public readonly static int	IN_TELOP_WAIT		= ASutil.Calc15FrameRateTo(6);
	
	// EXP加算ウェイト
	public readonly static int	EXP_PLUS_WAIT		= ASutil.Calc15FrameRateTo(20);

	// 攻撃間隔
	public readonly static int	ATTACK_INTERVAL		= ASutil.Calc15FrameRateTo(4);

	// 飛び跳ねフレーム
	public readonly static int	ATTACK_JUMP_FRAME	= ASutil.Calc15FrameRateTo(8);
	// 飛び跳ねY軸
	public const int ATTACK_JUMP_HEIGHT				= 110;
	// 飛び跳ねるターゲット位置
	public const int ATTACK_TARGET_POS_DEG_MIN		= 100;
	/// <summary>
	/// The jump lands away from the target at an angle between the DEG bounds and a distance
	/// between the DIST bounds. MonsterSyntheAttackJump uses the midpoints, 145 degrees and 150,
	/// when not randomizing. When randomizing, it caps the distance at DIST_MAX times
	/// angle/DEG_MAX.
	/// </summary>
	public const int ATTACK_TARGET_POS_DEG_MAX		= 190;
	public const int ATTACK_TARGET_POS_DIST_MIN		= 100;
	public const int ATTACK_TARGET_POS_DIST_MAX		= 200;

	/// <summary>
	/// SMASH_FRAME is the length of the smash move, and SMASH_HIT_STOP is the pause after smash()
	/// before that move begins.
	/// </summary>
	public readonly static int	SMASH_FRAME			= ASutil.Calc15FrameRateTo(14);
	public readonly static int	SMASH_HIT_STOP		= ASutil.Calc15FrameRateTo(1);

	// オーラ時のスマッシュ待機
	public readonly static int	AURA_SMASH_WAIT		= ASutil.Calc15FrameRateTo(10);
	// オーラ時のスマッシュ時間
	public readonly static int	AURA_SMASH_FRAME	= ASutil.Calc15FrameRateTo(30);

	// オーラ時の地震時間
	public readonly static int	AURA_SHAKE_FRAME	= ASutil.Calc15FrameRateTo(15);
}

/// <summary>
/// Settings for the tension and follow-up attack effects, grouped into ADD, BASE and GREAT
/// variants.
/// </summary>
public class ConfigMSAnimeNormal
{

	public readonly static int	ADD_TENSION_EFEC_PRE_WAIT	= ASutil.Calc15FrameRateTo(4);
	public readonly static int	ADD_TENSION_FONT_PRE_WAIT	= ASutil.Calc15FrameRateTo(8);
	public readonly static int	ADD_TENSION_FONT_FRAME		= ASutil.Calc15FrameRateTo(16);
	public readonly static int	ADD_TENSION_FONT_END_WAIT	= ASutil.Calc15FrameRateTo(4);
	/// <summary>
	/// From here on the values are raw numbers, not converted through Calc15FrameRateTo like the
	/// four above.
	/// </summary>
	public const int			ADD_MONS_ZOOM_FRAME			= 4;
	public const float			ZOOM_SIZE					= 0.8f;
	public const int			ADD_TENSION_SHAKE_SIZE		= 6;
	public const int			ADD_ATTACK_FONT_FRAME		= 6;

	public const int			ADD_ATTACK_WAIT				= 5;

	public const int			KIRA_FONT_FRAME				= 6;

	public const int			COMEON_WAIT					= 1;

	public const int			BASE_MONS_ZOOM_FRAME		= 4;
	public const int			BASE_TENSION_SHAKE_SIZE		= 10;
	public const int			BASE_TENSION_EFEC_PRE_WAIT	= 4;
	public const int			BASE_TENSION_FONT_PRE_WAIT	= 8;
	public const int			BASE_TENSION_FONT_FRAME		= 16;
	public const int			BASE_TENSION_FONT_END_WAIT	= 4;
	public const int			BASE_ATTACK_FONT_FRAME		= 6;

	public const int			BASE_ATTACK_WAIT			= 5;

	public const int			HIT_SE						= 18;
	public const int			TENSION_SE					= 67;
	
	/// <summary>
	/// These strings name effect and font clips; the ADD, BASE and GREAT variants share the same
	/// font names and differ only in the tension effect clip.
	/// </summary>
	public const string			ADD_TENSION_EFFECT			= "effect";
	public const string			ADD_TENSION_FONT			= "fontEff_gou";
	public const string			ADD_ATTACK_FONT				= "fontEff_bashi";
	public const string			BASE_TENSION_EFFECT			= "effect2";
	public const string			BASE_TENSION_FONT			= "fontEff_gou";
	public const string			BASE_ATTACK_FONT			= "fontEff_bashi";
	public const string			GREAT_TENSION_EFFECT		= "effect3";
	public const string			GREAT_TENSION_FONT			= "fontEff_gou";
	public const string			GREAT_ATTACK_FONT			= "fontEff_bashi";

	

	//	追撃成功
	public const string			ADD_ATTACK_EXCLAMATION		= "fontEff_Astonishment";
}
