/*
 * Tutorial hint texts. Each name matches a TutorialTextStatus member, but DragToEnemies has no
 * text here.
 */
namespace Telrinia
{
public static class TutorialSupportTextConstants
{
	public const string ItemUsage = "おにぎりをスライドしてわんにゃいとに持っていきます。";
	public const string ShutterChance = "カメラフレームをわんにゃいとに合わせて[PUSH]で写真を撮ります。";
	public const string CloseApplication = "進めるにはスマホのホーム画面に戻るか別のアプリに切り替えるなどしてから再開してください。";
	public const string DragToEnemy = "わんにゃいとを指でスライドしてこあくもんにぶつけます。";
	public const string DragToPowerStoneUsage = "左下のパワーストーンにわんにゃいとを持っていくと休憩中となり時間経過で体力が回復します。";
}
}
