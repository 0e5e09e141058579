/*
 * Shared members for an entity with a name, region list, center, and main-region index and area.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WPM
{
    public interface IAdminEntity
    {
        string name { get; set; }


        List<Region> regions { get; set; }


        Vector3 center { get; set; }


        int mainRegionIndex { get; set; }


        float mainRegionArea { get; set; }
    }
}
