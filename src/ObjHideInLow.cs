/*
 * Hides its object and all children at Start when the device's Android level is not High. For All
 * this applies in any scene, and for Race only in the city or desert scene. The check runs once,
 * so later changes have no effect.
 */
using UnityEngine;

public class ObjHideInLow : MonoBehaviour
{

				[SerializeField]
				private Type showType;

				void Start()
				{
								if (showType == Type.All) {
										if (SingletonObject<GameManager>.Instance.androidSyelevel != AndroidSysLevel.High) {
												gameObject.SetActiveRecursively(false);
										}
								}


								if (showType == Type.Race) {
										if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.CityScene ||
												SingletonObject<GameManager>.Instance.m_currentScene == GameScene.DesertScene) {
												if (SingletonObject<GameManager>.Instance.androidSyelevel != AndroidSysLevel.High) {
														gameObject.SetActiveRecursively(false);
												}
										}

								}

				}
	
	
	    private enum Type
    {
        /// <summary>
        /// 在非高端机型下隐藏掉
        /// </summary>
				All = 0 ,

				/// <summary>
				/// 竞速相关的
				/// </summary>
				Race = 1 ,
		
	

    }
}
