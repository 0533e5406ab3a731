/*
 * Packs Unity Vector2, Vector3 and Vector4 values into RTData slots as RTVector entries, and reads
 * them back as nullable vectors so real-time messages can carry them by numeric index. The setters
 * return the same RTData so several writes can be chained before sending. The getters return null
 * when the slot holds no vector or holds fewer components than the caller asks for.
 */
using GameSparks.RT;
using UnityEngine;

public static class RTDataExtensions
{
    /*! 
	*   Sets a vector2 value into the RT data object 
	*/
    public static RTData SetVector2(this RTData data, uint index, Vector2 vector2)
    {
        // Only two components are stored, so GetVector3 on this index returns null while
        // GetVector2 still reads it.
        data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
        return data;
    }

    /*! 
	*   Returns a vector2 if one exists in the RTData for the given index 
	*/
    public static Vector2? GetVector2(this RTData data, uint index)
    {
        // Any stored vector passes this check, so a slot written by SetVector3 or SetVector4
        // yields its first two components here.
        if (data.GetRTVector(index).HasValue)
        {
            RTVector value = data.GetRTVector(index).Value;
            Vector2 result = new Vector2((float)value.x, (float)value.y);
            return result;
        }

        return null;
    }

    /*! 
	*   Sets a vector3 value into the RT data object 
	*/
    public static RTData SetVector3(this RTData data, uint index, Vector3 vector3)
    {
        data.SetRTVector(index, new RTVector(vector3.x, vector3.y, vector3.z));
        return data;
    }
    
    /*! 
	*   Returns a vector3 if one exists in the RTData for the given index
	*/
    public static Vector3? GetVector3(this RTData data, uint index)
    {
        if (data.GetRTVector(index).HasValue)
        {
            RTVector value = data.GetRTVector(index).Value;
            // A vector written by SetVector2 has no z, so this returns null rather than a Vector3
            // with zero depth.
            if(value.z.HasValue)
            {
                Vector3 result = new Vector3((float)value.x, (float)value.y, (float)value.z);
                return result;
            }
        } 

        return null;
    }

    /*! 
	*   Sets a vector4 value into the RT data object 
	*/
    public static RTData SetVector4(this RTData data, uint index, Vector4 vector4)
    {
        data.SetRTVector(index, new RTVector(vector4.x, vector4.y, vector4.z, vector4.w));
        return data;
    }

    /*! 
	*   Returns a vector4 if one exists in the RTData for the given index 
	*/
    public static Vector4? GetVector4(this RTData data, uint index)
    {
        if (data.GetRTVector(index).HasValue)
        {
            RTVector value = data.GetRTVector(index).Value;
            // Only w is checked, so a slot written by SetVector3, which has no w, gives null here.
            if(value.w.HasValue)
            {
                Vector4 result = new Vector4((float)value.x, (float)value.y, (float)value.z, (float)value.w);
                return result;
            }
        } 

        return null;
    }

}
