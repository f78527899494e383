/*
 * Wraps ReferenceBookMain as a process. It builds the main with itself as parent and fading
 * enabled, forwards each control call to it, and returns false once the main reports done.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;

/** 図鑑画面 */
public class ReferenceBookProcess : ProcessBase
{
    ReferenceBookMain _referenceBookMain;

    public ReferenceBookProcess()
    {
        _referenceBookMain = new ReferenceBookMain(this, true);
    }
    public override int m_processId{ get{ return 25; } }

    /** 登録リソースファイル名配列 */
    public static ArrayList getRegistFileNameArray()
    {
        ArrayList fileNames = new ArrayList();
        // Returns an empty list; the book's files are loaded by ReferenceBookMain in its loading
        // phase.
        return fileNames;
    }

    /** 解放 */
    public override void release()
    {
        _referenceBookMain.release();
        _referenceBookMain = null;
        base.release();
    }

    /** 制御 */
    public override bool control()
    {
        _referenceBookMain.control();
        if (_referenceBookMain != null && _referenceBookMain.isDone()) return false;
        return base.control();
    }

    /** 次のプロセスタイプ */
    public override int m_nextProcessId
    {
        // Leaving the book goes to whatever return process id ProcessMain supplies.
        get { return ProcessMain.getInstance().getReturnProecessId(); }
    }
}
