/// 補助カテゴリのスキルを使用した時の結果
public class SkillHitResult {
	public int	m_praise;			/// 0: 普通, 1: いい, 2: すごい, -1無し
	public bool	m_bReflectAdd;
	
	public SkillHitResult( int praise = -1, bool bReflectAdd = false ) {
		m_praise       = praise;
		m_bReflectAdd  = bReflectAdd;
	}
}
