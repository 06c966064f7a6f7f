/*
 * Serializable data for bosses and outfits: Boss1 adds health, damage, movement, barrier and
 * enemy-spawn range settings to the experience threshold and outfit that Boss holds, and each
 * outfit class holds GameObject references.
 */
using UnityEngine;

[System.Serializable]
public class Boss
{
	public int expEnough;
	public OutfitOfBoss outfit;
}

[System.Serializable]
public class Boss1
{
	public int expEnough;
	public int hp;
	public int damage;
	public OutfitOfBoss outfit;
	public bool isBarrier;
	public bool isMove;
	public bool countSpawnEnemyWithBoss;
	public int minSpawnEnemy;
	public int maxSpawnEnemy;
}

[System.Serializable]
public class OutfitOfPlayer
{
	public GameObject outfit;
}

[System.Serializable]
public class OutfitOfBoss
{
	public GameObject outfit;
	public GameObject bow;
}

[System.Serializable]
public class OutfitOfBossUI
{
	public GameObject outfit;
	public GameObject bow;
}
