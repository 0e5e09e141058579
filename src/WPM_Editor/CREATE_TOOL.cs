/*
 * Kinds of item the create tool adds, from cities to mount points.
 */
using UnityEngine;

namespace WPM_Editor
{
    public enum CREATE_TOOL
    {
        CITY,
        COUNTRY,
        COUNTRY_REGION,
        PROVINCE,
        PROVINCE_REGION,
        MOUNT_POINT
    }
}
