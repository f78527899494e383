/*
 * Runs compiled event script byte code as a step-driven state machine: boot hands in the byte
 * code, and each control() call advances it through init (wait for loading, preload sound
 * effects), execute (read commands, evaluate postfix expressions on an object stack) and exit to
 * done. Commands the VM does not run itself are dispatched by code to callbacks registered in an
 * internal or an external table; their arguments arrive as an ArrayList and any value they return
 * is pushed back on the stack. A callback may call sleep() while a script executes to suspend it;
 * the host later calls wakeup() with a return object, and the next control() call feeds that value
 * into the suspended expression before execution resumes. The integer and string registers are
 * static arrays shared by every instance and must be created with InitRegister before any register
 * read or write.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// Each instance owns its object stack, its two callback tables and a root sprite hung under the
/// parent taken from its style; only the registers are shared between instances.
/// </summary>
public class EventScriptVM
{
    // 外部コマンドコード（EventScriptManager.registerExternalCommandCallBack）
    public enum EXTERNAL_COMMAND
    {
        TIP_NEXT_PAGE = 341,    // 遠征ヒントの次ページ
    }

    /// <summary>
    /// The style is cloned and its parent read once, so later changes to the caller's style object
    /// do not reach this VM. A new instance starts idle with an empty stack and empty callback
    /// tables, so callbacks have to be registered before a script that uses them runs.
    /// </summary>
    public EventScriptVM(EventScriptVMStyle style)
    {
        _style = style.clone();
        _parent	= _style.m_parent;
        // The root sprite is created even without a parent, so setParent can attach it later.
        _root	= new Sprite();
        if (_parent != null)
        {
            _parent.addChild(_root);
        }
        _step			= _STEP_IDLE;
        _controlLoop	= 0;
        _currentByteCode= null;
        _objectStack	= new EventScriptObjectStack();
        _returnObject	= null;
        _returnValue	= 0;
        _aInternalCommandCallBackFunc  = new Hashtable();
        _aExternalCommandCallBackFunc  = new Hashtable();
    }

    /// <summary>
    /// Allocates fresh arrays of 256 integers set to 0 and 256 strings set to empty. Calling it
    /// again discards every value the earlier arrays held, for all VM instances at once. Until it
    /// has run the arrays are null and any in-range register read or write throws a
    /// NullReferenceException.
    /// </summary>
    public static void InitRegister()
    {
        _aIntegerRegister	= null;
        _aStringRegister	= null;

        _aIntegerRegister	= new int[_INTEGER_REGISTER_LENGTH];
        for (int i = 0; i < _INTEGER_REGISTER_LENGTH; ++i)
        {
            _aIntegerRegister[i] = 0;
        }

        _aStringRegister	= new string[_STRING_REGISTER_LENGTH];
        for (int i = 0; i < _STRING_REGISTER_LENGTH; ++i)
        {
            _aStringRegister[i] = string.Empty;
        }
    }

    /// <summary>
    /// Returns the integer register at index, or 0 when index is outside 0..255; for example index
    /// 256 or -1 both yield 0 without touching the array, so a stored 0 and a bad index look alike
    /// to the caller.
    /// </summary>
    public static int ReadIntgerRegister(int index, object objParam)
    {
        if (index < 0 || index >= _INTEGER_REGISTER_LENGTH)
        {
            if (objParam != null)
            {
                objParam = false;
            }
            return 0;
        }
        if (objParam != null)
        {
            objParam = true;
        }
        return _aIntegerRegister[index];
    }

    /// <summary>
    /// Returns false and writes nothing when index is outside 0..255, which lets callers tell a
    /// dropped write from a stored one.
    /// </summary>
    public static bool WriteIntgerRegister(int index, int value)
    {
        if (index < 0 || index >= _INTEGER_REGISTER_LENGTH)
        {
            return false;
        }
        _aIntegerRegister[index] = value;
        return true;
    }

    /// <summary>
    /// Out-of-range indexes give an empty string instead of throwing, matching the integer reader's
    /// fall-back of 0.
    /// </summary>
    public static string ReadStringRegister(int index, object objParam)
    {
        if (index < 0 || index >= _STRING_REGISTER_LENGTH)
        {
            if (objParam != null)
            {
                objParam = null;
            }
            return string.Empty;
        }
        return _aStringRegister[index];
    }

    /// <summary>
    /// Same bounds rule as WriteIntgerRegister; the value is stored as given, including null.
    /// </summary>
    public static bool WriteStringRegister(int index, string value)
    {
        if (index < 0 || index >= _STRING_REGISTER_LENGTH)
        {
            return false;
        }
        _aStringRegister[index] = value;
        return true;
    }

    /// <summary>
    /// Holds the integer stored by the command with code 3 just before the script exits; it reads 0
    /// after construction and 1 after reset or shutdown until such a command runs.
    /// </summary>
    public int m_returnValue
    {
        get { return _returnValue; }
    }

    const int _INTEGER_REGISTER_LENGTH = 256;
    const int _STRING_REGISTER_LENGTH = 256;

    /// <summary>
    /// Steps of the state machine: control() dispatches on _step and _changeStep runs the entry
    /// hook of each. A normal run goes IDLE, INIT, EXECUTE, may cycle EXECUTE, SLEEP, WAKEUP,
    /// EXECUTE any number of times, then EXIT and DONE.
    /// </summary>
    const int _STEP_IDLE	= 0;
    const int _STEP_INIT	= 1;
    const int _STEP_EXECUTE	= 2;
    const int _STEP_COMMAND	= 3;
    const int _STEP_SLEEP	= 4;
    const int _STEP_WAKEUP	= 5;
    const int _STEP_EXIT	= 6;
    const int _STEP_DONE	= 7;
    const int _STEP_ERROR	= 8;

    /// <summary>
    /// Static, so every VM instance reads and writes the same registers.
    /// </summary>
    static int[] _aIntegerRegister;
    static string[] _aStringRegister;
    
    EventScriptVMStyle				_style;
    Sprite							_parent;
    Sprite							_root;

    int								_step;
    /// <summary>
    /// Number of handler passes control() still has to make in the current call; a handler that
    /// increments it makes the next step run without waiting for another control() call.
    /// </summary>
    int								_controlLoop;
    EventScriptByteCode				_currentByteCode;
    /// <summary>
    /// Clone of the expression command that was suspended, kept so _controlWakeup knows which
    /// statement it is finishing.
    /// </summary>
    EventScriptCommand				_currentCommand;
    EventScriptObjectStack			_objectStack;
    /// <summary>
    /// Value handed to wakeup; _controlWakeup uses it once as the suspended command's result and
    /// then clears it.
    /// </summary>
    EventScriptReturnObject			_returnObject;
    int								_returnValue;
    Hashtable						_aInternalCommandCallBackFunc;
    Hashtable						_aExternalCommandCallBackFunc;
    CharaWnd						_characterWindow;

    /// <summary>
    /// After release the stack and both callback tables are null, so registering a callback, reset
    /// or running any command would throw; the instance should not be used again. The root sprite
    /// stays attached to its parent.
    /// </summary>
    public void release()
    {
        _currentByteCode = null;
        if (_objectStack != null)
        {
            _objectStack.release();
            _objectStack = null;
        }
        _aInternalCommandCallBackFunc = null;
		_aExternalCommandCallBackFunc = null;
    }

    /// <summary>
    /// Moves the root sprite from the old parent to the new one; passing null only detaches it. The
    /// parent stored in _style is left unchanged.
    /// </summary>
    public void setParent(Sprite parent)
    {
        if (_parent != null)
        {
            _parent.removeChild(_root);
            _parent = null;
        }
        _parent = parent;
        if (_parent != null)
        {
            _parent.addChild(_root);
        }
    }

    /// <summary>
    /// The code is cast to int because dispatch looks callbacks up with the int command code, and a
    /// boxed uint never equals a boxed int as a Hashtable key, so an uncast key would never be
    /// found. Registering the same code again replaces the earlier callback.
    /// </summary>
    public void registerInternalCommandCallBack(uint code, EventScriptCallback callback)
    {
        _aInternalCommandCallBackFunc[(int)code] = callback;
    }

    /// <summary>
    /// External callbacks are consulted only when no internal callback is registered for the same
    /// code.
    /// </summary>
    public void registerExternalCommandCallBack(int code, EventScriptCallback callback)
    {
        _aExternalCommandCallBackFunc[code] = callback;
    }

    /// <summary>
    /// Storing null instead of removing the key is enough, because dispatch treats a null entry the
    /// same as a missing one.
    /// </summary>
    public void unregisterExternalCommandCallBack(int code)
    {
        _aExternalCommandCallBackFunc[code] = null;
    }

    /// <summary>
    /// Returns to IDLE so boot can be called again, drops the byte code, any pending command and
    /// wakeup value, empties the stack and sets the return value to 1. Callback registrations and
    /// the root sprite are kept.
    /// </summary>
    public void reset()
    {
        _step = _STEP_IDLE;
        _currentByteCode = null;
        _currentCommand = null;
        _objectStack.clear();
        _returnObject = null;
        _returnValue = 1;
        if (_characterWindow != null)
        {
            _characterWindow.release();
            _characterWindow = null;
        }
    }

    /// <summary>
    /// Accepted only from IDLE with non-null byte code; a VM that is running or has reached DONE
    /// rejects it until reset. Nothing executes here: the next control() call runs the INIT step.
    /// </summary>
    public bool boot(EventScriptByteCode byteCode)
    {
        if (byteCode != null && _step == _STEP_IDLE)
        {
            _currentByteCode = byteCode;
            _changeStep(_STEP_INIT);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True from INIT through EXIT and false when IDLE or DONE; the ERROR step falls out of the
    /// switch into the assertion and also returns false.
    /// </summary>
    public bool isBoot()
    {
        switch (_step)
        {
        case _STEP_IDLE:
            {
                return false;
            }
        case _STEP_INIT:
        case _STEP_EXECUTE:
        case _STEP_COMMAND:
        case _STEP_SLEEP:
        case _STEP_WAKEUP:
        case _STEP_EXIT:
            {
                return true;
            }
        case _STEP_DONE:
            {
                return false;
            }
        case _STEP_ERROR:
            {
                break;
            }
        }
        DebugUtil.assert(false, "EventScriptVM.as:303");
        return false;
    }

    /// <summary>
    /// Shutdown is a plain reset, so it leaves the VM IDLE rather than DONE; isShutdown is false
    /// right after it and only reports true once a script has run through EXIT to DONE.
    /// </summary>
    public void shutdown()
    {
        reset();
    }

    public bool isShutdown()
    {
        if (_step == _STEP_DONE)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Succeeds only while the step is EXECUTE, which holds while a command callback runs inside
    /// _controlExecute; a callback run from _controlWakeup sees WAKEUP and gets false.
    /// </summary>
    public bool sleep()
    {
        if (_step == _STEP_EXECUTE)
        {
            _changeStep(_STEP_SLEEP);
            return true;
        }
        return false;
    }

    public bool isSleep()
    {
        if (_step == _STEP_SLEEP)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Valid only while sleeping, otherwise it returns false and changes nothing. The return object
    /// is cloned rather than kept, and null is accepted here but makes _controlWakeup fail its
    /// assertion when the suspended command was an expression. The value is used on the next
    /// control() call.
    /// </summary>
    public bool wakeup(EventScriptReturnObject returnObject = null)
    {
        if (_step == _STEP_SLEEP)
        {
            if (returnObject != null)
            {
                _returnObject = returnObject.clone();
            }
            else
            {
                _returnObject = null;
            }
            _changeStep(_STEP_WAKEUP);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Evaluates one postfix expression read from the byte code up to a closing parenthesis
    /// operator and leaves its result on top of the object stack. Readable objects are pushed; a
    /// binary operator pops the right operand (src), then the left one (dst), and pushes a new
    /// literal, so objects 10, 3, SUB, ')' leave 7. An embedded command must add exactly one
    /// object, unless its callback put the VM to sleep: then, if bAllowSleep is set, the method
    /// returns true at once with the rest of the expression still unread, for _controlWakeup to
    /// finish.
    /// </summary>
    bool _resolveComputationExpression(bool bAllowSleep = false)
    {
        while (true)
        {
            EventScriptObject opr = _currentByteCode.readObject();

            if (opr.isReadable())
            {
                _objectStack.push(opr);
            }
            else if(opr.isOperator())
            {
                if(opr.m_operator == EventScriptObject.OPERATOR_PARENTHESIS_END)
                {
                    break;
                }
                else if(opr.m_operator == EventScriptObject.OPERATOR_COMMAND)
                {
                    EventScriptCommand command = _currentByteCode.readCommand();
                    // Stack size before the command, used below to check that the command pushed
                    // exactly one result.
                    int objectNumber = _objectStack.m_size;

                    bool done = _resolveInternalAndExternalGeneralCommnad(command);
                    if(!done)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:394");
                        return false;
                    }
                    // A suspended command has not produced its result yet; that value arrives
                    // later through wakeup, which is why the growth check below is skipped.
                    if (_step == _STEP_SLEEP)
                    {
                        if(!bAllowSleep)
                        {
                            DebugUtil.assert(false, "EventScriptVM.as:399");
                            return false;
                        }
                        return true;
                    }
                    // A callback that returns null pushes nothing, so inside an expression it
                    // fails this check.
                    if(_objectStack.m_size != (objectNumber + 1))
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:405");
                        return false;
                    }
                }
                else if(opr.m_operator == EventScriptObject.OPERATOR_LOGIC_NOT)
                {
                    // Unary: pops only one operand and pushes 1 for 0 and 0 for any other value,
                    // so 5 becomes 0 and 0 becomes 1.
                    EventScriptObject src = _objectStack.pop();
                    DebugUtil.assert(src != null, "EventScriptVM.as:411");
                    DebugUtil.assert(src.isReadable(), "EventScriptVM.as:412");
                    DebugUtil.assert(src.isInteger(), "EventScriptVM.as:413");
                    int src_val = src.ReadIntger();
                    int dst_val;
                    if(src_val == 0)
                    {
                        dst_val = 1;
                    }
                    else
                    {
                        dst_val = 0;
                    }
                    _objectStack.push(EventScriptObject.CreateIntegerLiteral(dst_val, 0));
                }
                else
                {
                    // Binary operators: src is the right-hand operand taken from the top of the
                    // stack and dst the left-hand one beneath it.
                    EventScriptObject src = _objectStack.pop();
                    DebugUtil.assert(src != null, "EventScriptVM.as:421");
                    EventScriptObject dst = _objectStack.pop();
                    DebugUtil.assert(dst != null, "EventScriptVM.as:423");
                    
                    switch(opr.m_operator)
                    {
                    case EventScriptObject.OPERATOR_ASSIGN:
                        {
                            // Copies src into the object dst refers to and pushes 1 as the value
                            // of the assignment; both sides must be integers or both strings, and
                            // a mixed pair fails.
                            DebugUtil.assert((dst.isWritable() && src.isReadable()), "EventScriptVM.as:429");
                            if(dst.isInteger() && src.isInteger())
                            {
                                int src_val = src.ReadIntger();
                                dst.WriteIntger(src_val);
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(1, 0));
                            }
                            else if(dst.isString() && src.isString())
                            {
                                string src_val = src.ReadString();
                                dst.WriteString(src_val);
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(1, 0));
                            }
                            else
                            {
                                DebugUtil.assert(false, "EventScriptVM.as:441");
                                return false;
                            }
                            break;
                        }
                    case EventScriptObject.OPERATOR_ADD:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:448");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:449");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val + src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_SUB:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:458");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:459");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val - src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_MUL:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:468");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:469");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val * src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_DIV:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:478");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:479");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            // C# integer division truncates toward zero, so -7 and 2 give -3; a
                            // src of 0 throws DivideByZeroException, which this method does not
                            // catch.
                            int out_val = (dst_val / src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_REM:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:488");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:489");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            // The remainder takes the sign of dst, so -7 and 2 give -1; a src of 0
                            // throws like division.
                            int out_val = (dst_val % src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_BIT_AND:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:498");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:499");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val & src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_BIT_OR:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:509");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:510");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val | src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_BIT_XOR:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:519");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:520");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val = (dst_val ^ src_val);
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_LOGIC_NOT:
                        {
                            // 單元演算子（這種情形不該發生）
                            DebugUtil.assert(false, "EventScriptVM.as:529");
                            return false;
                        }
                    case EventScriptObject.OPERATOR_LOGIC_AND:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:534");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:535");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            // The test is on the bitwise AND of the two values rather than on each
                            // being non-zero, so 1 and 2 give 0 while 3 and 2 give 1.
                            if((dst_val & src_val) != 0)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_LOGIC_OR:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:545");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:546");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            // Any set bit in either value gives 1, so only 0 and 0 yield 0.
                            if((dst_val | src_val) != 0)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_EQ:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:556");
                            // Integers compare by value and strings by content through the string
                            // == operator; comparing an integer with a string fails instead of
                            // yielding 0.
                            if(dst.isInteger() && src.isInteger())
                            {
                                int src_val = src.ReadIntger();
                                int dst_val = dst.ReadIntger();
                                int out_val;
                                if(dst_val == src_val)
                                {
                                    out_val = 1;
                                }
                                else
                                {
                                    out_val = 0;
                                }
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            }
                            else if(dst.isString() && src.isString())
                            {
                                string src_val = src.ReadString();
                                string dst_val = dst.ReadString();
                                int out_val;
                                if(dst_val == src_val)
                                {
                                    out_val = 1;
                                }
                                else
                                {
                                    out_val = 0;
                                }
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            }
                            else
                            {
                                DebugUtil.assert(false, "EventScriptVM.as:572");
                                return false;
                            }
                            break;
                        }
                    case EventScriptObject.OPERATOR_NE:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:579");
                            if(dst.isInteger() && src.isInteger())
                            {
                                int src_val = src.ReadIntger();
                                int dst_val = dst.ReadIntger();
                                int out_val;
                                if(dst_val != src_val)
                                {
                                    out_val = 1;
                                }
                                else
                                {
                                    out_val = 0;
                                }
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            }
                            else if(dst.isString() && src.isString())
                            {
                                string src_val = src.ReadString();
                                string dst_val = dst.ReadString();
                                int out_val;
                                if(dst_val != src_val)
                                {
                                    out_val = 1;
                                }
                                else
                                {
                                    out_val = 0;
                                }
                                _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            }
                            else
                            {
                                DebugUtil.assert(false, "EventScriptVM.as:595");
                                return false;
                            }
                            break;
                        }
                    // The ordering operators accept integers only and push 1 when dst stands in
                    // that relation to src, so 2 and 5 under LT give 1 and under GE give 0.
                    case EventScriptObject.OPERATOR_LT:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:602");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:603");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            if(dst_val < src_val)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_GT:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:613");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:614");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            if(dst_val > src_val)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_LE:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:624");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:625");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            if(dst_val <= src_val)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    case EventScriptObject.OPERATOR_GE:
                        {
                            DebugUtil.assert((dst.isReadable() && src.isReadable()), "EventScriptVM.as:635");
                            DebugUtil.assert((dst.isInteger() && src.isInteger()), "EventScriptVM.as:636");
                            int src_val = src.ReadIntger();
                            int dst_val = dst.ReadIntger();
                            int out_val;
                            if(dst_val >= src_val)
                            {
                                out_val = 1;
                            }
                            else
                            {
                                out_val = 0;
                            }
                            _objectStack.push(EventScriptObject.CreateIntegerLiteral(out_val, 0));
                            break;
                        }
                    // Every case from here on fails after both operands have already been popped,
                    // so the stack is left two objects shorter than before the operator.
                    case EventScriptObject.OPERATOR_SEMICOLON:
                        {
                            // 不能作演算
                            DebugUtil.assert(false, "EventScriptVM.as:646");
                            return false;
                        }
                    case EventScriptObject.OPERATOR_LEA:
                    case EventScriptObject.OPERATOR_NUM_DEC:
                    case EventScriptObject.OPERATOR_NUM_INC:
                    case EventScriptObject.OPERATOR_VAR_FORCE:
                        {
                            DebugUtil.assert(false, "EventScriptVM.as:654");
                            return false;
                        }
                    case EventScriptObject.OPERATOR_COMMAND:
                        {
                            // 不可以跑到這邊
                            DebugUtil.assert(false, "EventScriptVM.as:659");
                            return false;
                        }
                    case EventScriptObject.OPERATOR_MESSAGE:
                        {
                            // 非算術命令
                            DebugUtil.assert(false, "EventScriptVM.as:664");
                            return false;
                        }
                    case EventScriptObject.OPERATOR_PARENTHESIS_END:
                        {
                            // 不可以跑到這邊
                            DebugUtil.assert(false, "EventScriptVM.as:669");
                            return false;
                        }
                    default:
                        {
                            // 不明
                            DebugUtil.assert(false, "EventScriptVM.as:674");
                            return false;
                        }
                    }
                }
            }
            else
            {
                // 不可以跑到這邊
                DebugUtil.assert(false, "EventScriptVM.as:680");
                return false;
            }
        }
        // An expression that closes with nothing on top of the stack fails here even though its
        // closing marker was found.
        if (_objectStack.top() == null)
        {
            DebugUtil.assert(false, "EventScriptVM.as:687");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Evaluates like _resolveComputationExpression and also requires an integer on top; the result
    /// stays on the stack for the caller to pop.
    /// </summary>
    bool _resolveComputationIntegerExpression()
    {
        bool done = _resolveComputationExpression();
        if (!done)
        {
            return false;
        }
        EventScriptObject rt = _objectStack.top();
        if (rt == null || rt.isInteger() == false)
        {
            DebugUtil.assert(false, "EventScriptVM.as:704");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same as the integer variant but requires a string on top.
    /// </summary>
    bool _resolveComputationStringExpression()
    {
        bool done = _resolveComputationExpression();
        if (!done)
        {
            return false;
        }
        EventScriptObject rt = _objectStack.top();
        if (rt == null || rt.isString() == false)
        {
            DebugUtil.assert(false, "EventScriptVM.as:721");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds one string from a MESSAGE group: integer objects are appended as decimal text,
    /// strings as they are, nested MESSAGE groups are resolved recursively and their text appended,
    /// and the closing parenthesis ends the group. The joined text is pushed as one string literal,
    /// so MESSAGE, "HP ", 12, "/", 30, ')' pushes "HP 12/30". With bCheckFirstObject the MESSAGE
    /// opener is read and verified first; the recursive call passes false because the caller has
    /// already consumed that opener.
    /// </summary>
    bool _resolveMessageOperator(bool bCheckFirstObject)
    {
        string dst;
        string ret = string.Empty;
        bool done;
        EventScriptObject rt;
        if (bCheckFirstObject)
        {
            rt = _currentByteCode.readObject();
            if (rt == null || false == rt.isOperator() || EventScriptObject.OPERATOR_MESSAGE != rt.m_operator)
            {
                DebugUtil.assert(false, "EventScriptVM.as:744");
                return false;
            }
        }
        while (true)
        {
            rt = _currentByteCode.readObject();
            // Objects are appended in byte code order; apart from a nested MESSAGE and the closing
            // parenthesis, no operator is allowed inside a group.
            if (rt.isInteger())
            {
                dst = rt.ReadIntger().ToString();
                ret += dst;
                continue;
            }
            else if (rt.isString())
            {
                dst = rt.ReadString();
                ret += dst;
                continue;
            }
            else if (rt.isOperator())
            {
                if (EventScriptObject.OPERATOR_MESSAGE == rt.m_operator)
                {
                    done = _resolveMessageOperator(false);
                    if (!done)
                    {
                        return false;
                    }
                    // The nested call pushed its text; popping it here keeps the stack balanced so
                    // only the outer string is left at the end.
                    rt = _objectStack.pop();
                    dst = rt.ReadString();
                    ret += dst;
                    continue;
                }
                else if (EventScriptObject.OPERATOR_PARENTHESIS_END == rt.m_operator)
                {
                    break;
                }
                else
                {
                    DebugUtil.assert(false, "EventScriptVM.as:770");
                    return false;
                }
            }
            else
            {
                DebugUtil.assert(false, "EventScriptVM.as:774");
                return false;
            }
        }
        _objectStack.push(EventScriptObject.CreateStringLiteral(ret, 0));
        return true;
    }

    /// <summary>
    /// Reads an argument count with readWORD, then one expression per argument, and returns the
    /// values as boxed int or string in byte code order: an empty list when the count is 0, and
    /// null as soon as any argument fails.
    /// </summary>
    ArrayList _resolveCommnadArgList(EventScriptCommand command)
    {
        int arg_max = _currentByteCode.readWORD();
        bool done;
        ArrayList arLst = new ArrayList();
        for (int i = 0; i < arg_max; i++)
        {
            // The byte is only inspected here; _resolveMessageOperator(true) reads the opener
            // itself and checks it again.
            int firstByte = _currentByteCode.peekBYTE();
            if (firstByte == EventScriptObject.OPERATOR_MESSAGE)
            {
                done = _resolveMessageOperator(true);
                if (!done)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:819");
                    return null;
                }
            }
            else
            {
                done = _resolveComputationExpression();
                if (!done)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:826");
                    return null;
                }
            }
            // Each argument's result is popped right away, so the stack is back at its starting
            // size when the callback runs.
            EventScriptObject src = _objectStack.pop();
            if (src == null)
            {
                DebugUtil.assert(false, "EventScriptVM.as:834");
                return null;
            }
            if (src.isInteger())
            {
                int arg = src.ReadIntger();
                arLst.Add(arg);
            }
            else if (src.isString())
            {
                string arg = src.ReadString();
                arLst.Add(arg);
            }
            else
            {
                DebugUtil.assert(false, "EventScriptVM.as:843");
                return null;
            }
        }
        return arLst;
    }

    /// <summary>
    /// Evaluates the command's arguments, then calls the internal callback for command.m_code if
    /// one is registered, otherwise the external one; a code with neither returns false after its
    /// arguments have already been read from the byte code. A non-null return object is pushed as
    /// an integer or string literal and a null one pushes nothing, so the caller decides whether a
    /// missing result is acceptable.
    /// </summary>
    bool _resolveInternalAndExternalGeneralCommnad(EventScriptCommand command)
    {
        ArrayList arLst = _resolveCommnadArgList(command);
        if (arLst == null)
        {
            DebugUtil.assert(false, "EventScriptVM.as:920");
            return false;
        }

        EventScriptVM.EventScriptCallback callback = null;
        EventScriptReturnObject rt = null;
        int opr_key = command.m_code;
        // A missing key and a key unregistered to null both read as null from the Hashtable.
        if (_aInternalCommandCallBackFunc[opr_key] != null)
        {
            callback = _aInternalCommandCallBackFunc[opr_key]	as EventScriptVM.EventScriptCallback;
            rt = callback(arLst);
        }
        else if (_aExternalCommandCallBackFunc[opr_key] != null)
        {
            callback = _aExternalCommandCallBackFunc[opr_key] as EventScriptVM.EventScriptCallback;
            rt = callback(arLst);
        }
        else
        {
            return false;
        }
        if (rt != null)
        {
            if (rt.isInteger())
            {
                int integer = rt.readInteger();
                _objectStack.push(EventScriptObject.CreateIntegerLiteral(integer, 0));
            }
            else if(rt.isString())
            {
                string str = rt.readString();
                _objectStack.push(EventScriptObject.CreateStringLiteral(str, 0));
            }
            else
            {
                DebugUtil.assert(false, "EventScriptVM.as:947");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Setting the step the VM already has does nothing, so entry hooks run only on a real change;
    /// the new step is stored before its hook runs.
    /// </summary>
    void _changeStep(int step)
    {
        if (_step != step)
        {
            _step = step;
            switch (_step)
            {
            case _STEP_IDLE:
                _changeStepIdle();
                break;
            case _STEP_INIT:
                _changeStepInit();
                break;
            case _STEP_EXECUTE:
                _changeStepExecute();
                break;
            case _STEP_COMMAND:
                _changeStepCommand();
                break;
            case _STEP_SLEEP:
                _changeStepSleep();
                break;
            case _STEP_WAKEUP:
                _changeStepWakeup();
                break;
            case _STEP_EXIT:
                _changeStepExit();
                break;
            case _STEP_DONE:
                _changeStepDone();
                break;
            case _STEP_ERROR:
                _changeStepError();
                break;
            }
        }
    }

    void _changeStepIdle()
    {
    }

    void _changeStepInit()
    {
    }

    /// <summary>
    /// Entering EXECUTE clears the pending command, so a command saved at sleep never carries over
    /// into later execution.
    /// </summary>
    void _changeStepExecute()
    {
        _currentCommand = null;
    }

    void _changeStepCommand()
    {
    }

    void _changeStepSleep()
    {
    }

    void _changeStepWakeup()
    {
    }

    void _changeStepExit()
    {
    }

    void _changeStepDone()
    {
    }

    void _changeStepError()
    {
    }

    /// <summary>
    /// Signature of command callbacks: they receive the evaluated arguments as boxed int and string
    /// values and return a value object, or null when the command yields no value.
    /// </summary>
    public delegate EventScriptReturnObject EventScriptCallback(ArrayList a);

    /// <summary>
    /// Runs one pass of the handler for the current step; a handler that increments _controlLoop
    /// gets a further pass in the same call, so INIT flows straight into EXECUTE and EXIT into
    /// DONE. Handlers that do not increment it, such as _controlWakeup, leave the next step for the
    /// following call.
    /// </summary>
    public void control()
    {
        _controlLoop = 1;

        while (_controlLoop > 0)
        {
            switch (_step)
            {
            case _STEP_IDLE:
                _controlIdle();
                break;
            case _STEP_INIT:
                _controlInit();
                break;
            case _STEP_EXECUTE:
                _controlExecute();
                break;
            case _STEP_COMMAND:
                _controlCommand();
                break;
            case _STEP_SLEEP:
                _controlSleep();
                break;
            case _STEP_WAKEUP:
                _controlWakeup();
                break;
            case _STEP_EXIT:
                _controlExit();
                break;
            case _STEP_DONE:
                _controlDone();
                break;
            case _STEP_ERROR:
                _controlError();
                break;
            }
            // Decremented after each pass, so the loop ends once no handler has asked for another.
            --_controlLoop;
        }

        // The character window is advanced once per control() call, after the step loop, whatever
        // step the script is in.
        if (_characterWindow != null)
        {
            _characterWindow.control();
        }
    }

    void _controlIdle()
    {
    }

    /// <summary>
    /// Returns without changing the step until the byte code reports its load is done, so INIT
    /// repeats on later control() calls. It then loads each sound effect listed by the byte code,
    /// moves the read position to offset 16 where command reading starts, and enters EXECUTE within
    /// the same control() call.
    /// </summary>
    void _controlInit()
    {
        if (_currentByteCode != null && _currentByteCode.isLoadDone() == false)
        {
            return;
        }

	foreach (int se_id in _currentByteCode.m_aSeList )
	  {
	    AsSoundManager.getInstance().loadSeResource( se_id, false );
	  }

        _currentByteCode.setFilePointer(16);
        _changeStep(_STEP_EXECUTE);
        ++_controlLoop;
    }

    /// <summary>
    /// Reads and runs commands one after another within a single call until the script exits, a
    /// callback puts the VM to sleep or a failure returns early. Each command is expected to leave
    /// the object stack as it found it, which is why results are popped in each case.
    /// </summary>
    void _controlExecute()
    {
        if (_currentByteCode == null)
        {
            DebugUtil.assert(false, "EventScriptVM.as:1067");
            return;
        }
        while (true)
        {
            EventScriptCommand command = _currentByteCode.readCommand();
            if (command == null)
            {
                DebugUtil.assert(false, "EventScriptVM.as:1077");
                return;
            }

            // Stack size before the command, so the default case discards only a result this
            // command pushed.
            int objectNumber = _objectStack.m_size;
            switch (command.m_code)
            {
            case EventScriptCommand.COMMAND_EX_EXPRESSION:
                {
                    // Sleep is allowed only here: a callback inside an expression statement may
                    // suspend it, and the clone of this command tells _controlWakeup to finish the
                    // expression.
                    bool done = _resolveComputationExpression(true);
                    if (!done)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1090");
                        return;
                    }
                    if (_step == _STEP_SLEEP)
                    {
                        _currentCommand = command.clone();
                        return;
                    }
                    // A completed expression statement must leave exactly its one result, which is
                    // then discarded.
                    if (_objectStack.m_size != 1)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1098");
                        return;
                    }
                    _objectStack.pop();
                    break;
                }
            // Evaluates the condition, which must leave exactly one integer, and requires the very
            // next command to be ELSE followed by a DWORD offset. A non-zero condition moves the
            // read position to that offset; a zero condition continues right after the offset, so
            // condition 0 runs the commands that follow the IF and ELSE pair.
            case EventScriptCommand.COMMAND_EX_IF:
                {
                    bool done;
                    done = _resolveComputationExpression();
                    if (!done)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1109");
                        return;
                    }
                    if (_objectStack.m_size != 1)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1117");
                        return;
                    }
                    EventScriptObject src = _objectStack.pop();
                    if (!src.isInteger())
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1122");
                        return;
                    }
                    int src_val = src.ReadIntger();
                    command = _currentByteCode.readCommand();
                    if (command == null || EventScriptCommand.COMMAND_EX_ELSE != command.m_code)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1130");
                        return;
                    }
                    int seek = _currentByteCode.readDWORD();
                    if (src_val != 0)
                    {
                        _currentByteCode.setFilePointer(seek);
                    }
                    break;
                }
            // Reached on its own, ELSE jumps unconditionally to the DWORD offset that follows it.
            case EventScriptCommand.COMMAND_EX_ELSE:
                {
                    int seek = _currentByteCode.readDWORD();
                    _currentByteCode.setFilePointer(seek);
                    break;
                }
            // Command code 3 evaluates one integer expression, stores it as the value read through
            // m_returnValue and ends the script.
            case 3:
                {
                    bool done;
                    done = _resolveComputationExpression();
                    if (!done)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1153");
                        return;
                    }
                    if (_objectStack.m_size != 1)
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1157");
                        return;
                    }
                    EventScriptObject src = _objectStack.pop();
                    if (src.isReadable() && false == src.isInteger())
                    {
                        DebugUtil.assert(false, "EventScriptVM.as:1162");
                        return;
                    }
                    _returnValue = src.ReadIntger();
                    // Entering EXIT and incrementing _controlLoop lets _controlExit run in this
                    // same control() call and reach DONE.
                    _changeStep(_STEP_EXIT);
                    ++_controlLoop;
                    return;
                }
            case EventScriptCommand.COMMAND_EX_EXIT:
                {
                    _changeStep(_STEP_EXIT);
                    ++_controlLoop;
                    return;
                }
            // Any other code is a registered command; a code with no callback only consumes its
            // arguments and execution moves on. A value the callback returns is popped and
            // dropped.
            default:
                {
                    bool done = _resolveInternalAndExternalGeneralCommnad(command);
                    if (_objectStack.m_size > objectNumber)
                    {
                        _objectStack.pop();
                    }
                    break;
                }
            }
            // A callback in the default case may also call sleep(); _currentCommand then stays
            // null, so on wakeup the return object is not used and execution simply continues with
            // the next command.
            if (_step == _STEP_SLEEP)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Every path through this handler fails an assertion.
    /// </summary>
    void _controlCommand()
    {
        if (_currentCommand == null)
        {
            DebugUtil.assert(false, "EventScriptVM.as:1219");
            return;
        }
        DebugUtil.assert(false, "EventScriptVM.as:1237");
    }

    void _controlSleep()
    {
    }

    /// <summary>
    /// Finishes a suspended expression: the wakeup value is pushed as the sleeping command's
    /// result, then the rest of the expression is read up to its closing parenthesis. For objects
    /// 1, COMMAND, ADD, ')' where the command sleeps, waking with 4 pushes 4 beside the 1, ADD
    /// leaves 5, and that single result is popped. This handler does not increment _controlLoop, so
    /// EXECUTE resumes on the next control() call.
    /// </summary>
    void _controlWakeup()
    {
        if (_currentCommand != null)
        {
            if (_currentCommand.m_code == EventScriptCommand.COMMAND_EX_EXPRESSION
             || _currentCommand.m_code == EventScriptCommand.COMMAND_EX_IF)
            {
                // An expression suspended without a return value cannot be completed, because its
                // command's result would be missing from the stack.
                if (_returnObject == null)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1257");
                    return;
                }

                if(_returnObject.isInteger())
                {
                    int integer = _returnObject.readInteger();
                    _objectStack.push(EventScriptObject.CreateIntegerLiteral(integer, 0));
                }
                else if(_returnObject.isString())
                {
                    string str = _returnObject.readString();
                    _objectStack.push(EventScriptObject.CreateStringLiteral(str, 0));
                }
                else
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1266");
                    return;
                }
                _returnObject = null;

                // Sleep is not allowed for the rest of the expression, so a second suspending
                // command in the same statement fails.
                bool done = _resolveComputationExpression();
                if (!done)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1274");
                    return;
                }
                if (_objectStack.m_size != 1)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1278");
                    return;
                }
                if (_currentCommand.m_code == EventScriptCommand.COMMAND_EX_EXPRESSION)
                {
                    _objectStack.pop();
                }
                else if (_currentCommand.m_code == EventScriptCommand.COMMAND_EX_IF)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1308");
                    return;
                }
                else
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1311");
                    return;
                }
            }
            else
            {
                DebugUtil.assert(false, "EventScriptVM.as:1315");
                return;
            }
            _currentCommand = null;
        }
        // Also reached when no command was pending, as after a sleep from the default case; the
        // wakeup value is then left unused.
        _changeStep(_STEP_EXECUTE);
    }

    /// <summary>
    /// Moves straight on to DONE within the same control() call.
    /// </summary>
    void _controlExit()
    {
        _changeStep(_STEP_DONE);
        ++_controlLoop;
    }

    void _controlDone()
    {
    }

    void _controlError()
    {
    }

    void _characterWindowOpenCallBackFunc()
    {
    }

    void _characterWindowCloseCallBackFunc()
    {
    }

    void _characterWindowClickCallBackFunc(CharaWnd characterWindow)
    {
    }
}


/// <summary>
/// Construction options for EventScriptVM, holding only the parent sprite; it defaults to null,
/// which leaves the VM's root sprite detached.
/// </summary>
public class EventScriptVMStyle
{
    private Sprite _parent;

    public EventScriptVMStyle()
    {
        _parent = null;
    }

    public Sprite m_parent
    {
        get
        {
            return _parent;
        }
        set
        {
            _parent = value;
        }
    }

    /// <summary>
    /// Copies the parent reference, not the sprite, so the clone and the original point to the same
    /// Sprite.
    /// </summary>
    public EventScriptVMStyle clone()
    {
        return new EventScriptVMStyle{ _parent = _parent };
    }
}
