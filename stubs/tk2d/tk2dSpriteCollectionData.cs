// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the type only (named by src/tk2dRuntime/ISpriteCollectionForceBuild.cs).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
