/*
 * Base for the profile classes: setProfile and reset are empty virtual methods that subclasses
 * override.
 */
using System.Collections;

public class ProfileBase
{
    public ProfileBase()
    {
    }

    public virtual void setProfile(Hashtable objectData)
    {
    }

    public virtual void reset()
    {
    }
}
