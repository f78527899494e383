/*
 * Shows a popup with a skill's or trait's type, name and description, built from the UI_Status
 * SWF. If the SWF is not loaded yet, the window is created in the load callback, and any skill or
 * trait set in the meantime is stored and applied then. An optional callback can adjust the
 * requested position once the clip exists.
 */
using pumpkin.display;
using pumpkin.geom;
public class MonsterAbilityDetailWindow
{
	public delegate AsPoint callbackPosition(AsPoint pos, MovieClip mc);

	private MovieClip _mc;
	private DisplayObjectContainer _parent;
	private bool _bCreateWindow;
	private ProfileMonsterSkill _monsSkill;
	private ProfileMonsterTrait _monsTrait;
	private AsPoint _pos;
	private callbackPosition _cbPosition;

	public MonsterAbilityDetailWindow(DisplayObjectContainer parent, AsPoint pos = null, callbackPosition cbPosition = null)
	{
		_parent = parent;
		_bCreateWindow = false;
		_monsSkill = null;
		_monsTrait = null;
		_pos = pos;
		_cbPosition = cbPosition;
		if (!ResourceManager.getInstance().isLoaded("UserInterface/UI_Status.swf"))
		{
			ResourceManager.getInstance().load("UserInterface/UI_Status.swf", _cbLoaded);
		}
		else
		{
			_createWindow();
		}
	}

	public MovieClip m_mc => _mc;

	private void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		// release nulls _parent, so a window released before loading finishes creates nothing.
		if (_parent == null)
		{
			return;
		}
		_createWindow();
		if (_monsSkill != null)
		{
			_setSkill(_monsSkill);
		}
		if (_monsTrait != null)
		{
			// The trait is applied after the skill, so when both were set before load, the trait's
			// text is the one shown.
			_setTrait(_monsTrait);
		}
	}

	public void release()
	{
		ZnUtils.removeParent(_mc);
		_mc = null;
		_monsSkill = null;
		_monsTrait = null;
		_pos = null;
		_cbPosition = null;
		_parent = null;
	}

	private void _createWindow()
	{
		_bCreateWindow = true;
		_mc = ResourceManager.getInstance().createResource("abilityWindowMc", "UserInterface/UI_Status.swf");
		_parent.addChild(_mc);
		if (_cbPosition != null && _pos != null)
		{
			// The callback receives the requested point and the new clip; the point it returns
			// replaces _pos.
			_pos = _cbPosition(_pos, _mc);
			setPos(_pos.x, _pos.y);
		}
	}

	public void setSkill(ProfileMonsterSkill monsSkill)
	{
		_monsSkill = monsSkill;
		if (_bCreateWindow)
		{
			_setSkill(_monsSkill);
		}
	}

	private void _setSkill(ProfileMonsterSkill monsSkill)
	{
		MessageManager instance = MessageManager.getInstance();
		string msg = string.Empty;
		// Root 1 appends the level, formatted two wide and made full-width; any root value outside
		// 0–3 leaves the type text empty.
		switch (monsSkill.m_roots)
		{
		case 0:
			msg = instance.getMessage(113);
			break;
		case 2:
			msg = instance.getMessage(114);
			break;
		case 1:
			msg = instance.getMessage(212) + ZnUtils.str2zenkaku(Printf.printf("%2d", monsSkill.m_level));
			break;
		case 3:
			msg = instance.getMessage(115);
			break;
		}
		TextControl.setText(_mc.getChildByTree("TypeTextMc.textDt"), msg);
		TextControl.setText(_mc.getChildByTree("NameTextMc.textDt"), monsSkill.m_skillParam.m_name);
		TextControl.setText(_mc.getChildByTree("DetailsTextMc.textDt"), monsSkill.m_skillParam.m_explanation);
	}

	public void setTrait(ProfileMonsterTrait monsTrait)
	{
		_monsTrait = monsTrait;
		if (_bCreateWindow)
		{
			_setTrait(_monsTrait);
		}
	}

	private void _setTrait(ProfileMonsterTrait monsTrait)
	{
		TraitParam traitParam = SkillManager.getInstance().getTraitParam(monsTrait.m_id);
		string msg = MessageManager.getInstance().getMessage(46);
		// Type 1 replaces the default type message.
		if (monsTrait.m_type == 1)
		{
			msg = MessageManager.getInstance().getMessage(1799);
		}
		TextControl.setText(_mc.getChildByTree("TypeTextMc.textDt"), msg);
		TextControl.setText(_mc.getChildByTree("NameTextMc.textDt"), traitParam.m_name);
		TextControl.setText(_mc.getChildByTree("DetailsTextMc.textDt"), traitParam.m_explanation);
	}

	/// <summary>
	/// Needs _mc to exist, so it only works after the window has been created.
	/// </summary>
	public void setPos(float x, float y)
	{
		_mc.x = x;
		_mc.y = y;
	}
}
