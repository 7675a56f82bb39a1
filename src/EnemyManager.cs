/*
 * Lazily created singleton that spawns enemies from pools kept per model name in
 * GlobalData.s_enemyDictionary. It reuses the first inactive Enemy of that model, or loads the
 * prefab under targetPoint and adds it to the pool. Each spawned enemy is set up in the same
 * order: position, id and attributes, rotation, then shown.
 */
using UnityEngine;
using System.Collections.Generic;

// Enemy state manager
public class EnemyManager
{
	private static EnemyManager _instance;

	/// <summary>
	/// Created on first access; there is no locking.
	/// </summary>
	public static EnemyManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EnemyManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 添加一个增加敌人的资源
	/// </summary>
	public void AddEnemy ( int enemy_id , int ai_id, Vector3 postion, GameObject targetPoint, Vector3 dir, bool isSpecialEnemy = false)
	{
		// 获取名字
		string name = DataBase.Instance.GetEnemyDataByIndex ( enemy_id ).model_name ;
		Enemy enemy = null;

		// 检查是否存在资源引用集
		if (GlobalData.s_enemyDictionary.ContainsKey(name))
		{
			// Inactive pool members count as free; the scan stops at the first one.
			List<Enemy> pool = GlobalData.s_enemyDictionary[name];
			// 检查是否存在可回收资源
			for (int i = 0 ; i < pool.Count ; ++i)
			{
				// 记录回收资源
				if (!pool[i].transform.gameObject.activeSelf)
				{
					enemy = pool[i];
					break;
				}
			}
			if (enemy == null)
			{
				string path = GlobalData.s_monsterPath + name;
				// Every pooled enemy of this model is active, so a new instance is created and
				// pooled.
				GameObject go = LoadTools.CreatePrefab(path, Vector3.zero , targetPoint);
				Enemy tempEnemy = go.GetComponent<Enemy>();
				tempEnemy.SetPostion(postion);
				// 设置Id和Attribute
				tempEnemy.InitEnemyId(enemy_id,isSpecialEnemy);
				// 初始化方向
				tempEnemy.InitRotation( dir );
				// 显示Enemy
				tempEnemy.SetEnemyShow(true);
				GlobalData.s_enemyDictionary[name].Add(tempEnemy);
			}
			//记录可回收的资源，进行属性重置
			else
			{
				// A reused enemy may sit under another parent, so it is moved under targetPoint
				// first.
				enemy.SetFatherParent(targetPoint.transform);
				enemy.SetPostion (postion) ;
				// 初始怪物属性
				enemy.InitEnemyId ( enemy_id , isSpecialEnemy ) ;
				// 初始化方向
				enemy.InitRotation( dir );
				// 显示Enemy
				enemy.SetEnemyShow(true);

			}
		}
		else
		{
			//资源回收索引器不存在这个元素时，创建一个
			GlobalData.s_enemyDictionary.Add(name, new List<Enemy>());
			//创建新的对象
			string path = GlobalData.s_monsterPath + name;
			// First request for this model creates its pool list before making the instance.
			GameObject go = LoadTools.CreatePrefab(path, Vector3.zero , targetPoint);
			Enemy tempEnemy = go.GetComponent<Enemy>();
			tempEnemy.SetPostion (postion) ;
			// 设置Id和Attribute
			tempEnemy.InitEnemyId( enemy_id , isSpecialEnemy ) ;
			// 初始化方向
			tempEnemy.InitRotation( dir );
			// 显示Enemy
			tempEnemy.SetEnemyShow(true);
			// 避免每个对象多次初始化该类型怪物加载的模型
			GlobalData.s_enemyDictionary[name].Add(tempEnemy);
		}


	}
}
