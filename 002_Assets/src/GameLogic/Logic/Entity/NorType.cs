// 普通僵尸(ZOMBIE_L1)的子类型 = 其工厂prefabList中的索引 (0为普通男性僵尸)
public static class NorType
{
	public const int FEMALE = 1;
	public const int FAT = 2;
}
