/*
 * Lets subclasses be used directly as conditions, true whenever the reference is non-null.
 */
using UnityEngine;

//--------- NULL判定をboolで行うための基底クラス ---------
public class Nullable
{
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}
