/*
 * Base for area events: subclasses override start, Control (true while still running), Release and
 * Draw. m_nextProcessId defaults to -1.
 */
using UnityEngine;
using pumpkin.display;

public class AreaEventBase : MovieClip {
	public AreaEventBase() {
	}

	//開放
	public virtual void Release() {
	}

	//スタート
	public virtual void start() {
	}

	// コントロール (返り値は、まだ継続するかどうか）
	public virtual bool Control() {
		return true;
	}

	public virtual void Draw() {
	}

	public virtual int m_nextProcessId {
		get { return -1; }
	}
}
