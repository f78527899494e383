/*
 * Monster icons show a monster clip (`MCMonsterIcon`) on the symbol layer. If the species resource
 * is loaded, the clip is built at once. Otherwise an empty placeholder is shown and replaced by
 * the real clip when loading finishes. `control` and `draw` update the monster before the base
 * logic runs, and `release` frees it first.
 */
using pumpkin.display;
using pumpkin.events;

using UnityEngine;

public class AreaIconMonster : AreaIconBase
{
  protected MCMonsterIcon _mons;
  protected Vector3 _subPoint;

  /// <summary>
  /// `_mons` is null until the monster clip exists; subclasses check for this.
  /// </summary>
  public AreaIconMonster(int speciesId, PriorityAreaMap priority)
  {
    MovieClip _mc;
    string path = MonsterCommon.getMonsterSwfPathBySpeciesId(speciesId);
    if(ResourceManager.getInstance().isLoaded(path))
    {
      _mc = _createMonsterIcon(speciesId);
    }
    else
    {
      _mc = new MovieClip();
      ResourceManager.getInstance().load(path, (ResourceManager.IResourceLoader loader) => {
          // Keeps the placeholder's x scale and applies it to both axes of the new clip.
          float prevScaleX = this._iconMc.scaleX;
          _removeParent();
          _iconMc = _createMonsterIcon(speciesId);
          _addParent();
          this._iconMc.scaleX = this._iconMc.scaleY = prevScaleX;
          _loadEnd();
        });
    }
    // Runs after the branch, so in the loaded case the real monster clip becomes `_iconMc`
    // directly.
    construct(_mc, priority);
    enable(true);
    _iconType = ICON_PARTS;
    _prioId   = PriorityAreaMap.PRIO_SYMBOL;
  }

  public override void release()
  {
    if (_mons != null)
    {
      _mons.release();
      _mons = null;
    }

    base.release();
  }

  public override bool control()
  {
    if (_mons != null)
    {
      _mons.control();
    }

    return base.control();
  }

  public override void draw(AreaMapField field, float scale)
  {
    if (_mons != null)
    {
      _mons.draw();
    }

    base.draw(field, scale);
  }

  protected virtual void _loadEnd()
  {
  }

  protected virtual MovieClip _createMonsterIcon(int speciesId)
  {
    _mons = new MCMonsterIcon(speciesId, false);
    _mons.m_bIcon = true;
    // The icon is drawn at 2.5 times its default size.
    _mons.m_iconSize = _mons.m_iconSize * 2.5f;
    _mons.setMotion("stay");
    return _mons;
  }

  protected override void _calcScreenPosition(float scale)
  {
    base._calcScreenPosition(scale);
    // Example: an offset y of 4 at field scale 1 moves the icon up 6 screen pixels, since y is
    // flipped in `draw`.
    _baseVec.x += _subPoint.x * (scale * 1.5f);
    _baseVec.y += _subPoint.y * (scale * 1.5f);
  }
}
