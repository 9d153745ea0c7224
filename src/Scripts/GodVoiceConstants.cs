/*
 * Holds the god character's lines as Japanese text, one constant per moment: the gacha prompt,
 * then tutorial lines whose prefixes follow the stage order of TutorialStatus (gacha, gohan, first
 * battle, photo quest, second battle, boss battle, finish). \n breaks lines inside each message.
 */
namespace Telrinia
{
public static class GodVoiceConstants
{
	/// <summary>
	/// Gacha is the only line without the Tutorial prefix, and it has no Before/After pair.
	/// </summary>
	public const string Gacha = "新しいわんにゃいとを募集するぞ！\nワシの作ったゴッドガチャを引くのじゃ！\n神に祈るのが吉なのじゃ！";
	public const string TutorialGachaBefore = "お主の騎士となる最初の”わんにゃいと”を決めるぞ！\nわしの作ったゴッドガチャを引くのじゃ！\n最初のわんにゃいとは無料なのじゃ！次からはゴッドコインが必要になるんじゃ！";
	/// <summary>
	/// A stage with more than one line after its action adds a numbered second constant, as with
	/// TutorialGachaAfter2, TutorialSecondBattleAfter2 and TutorialBossBattleAfter2.
	/// </summary>
	public const string TutorialGachaAfter = "お主の騎士となるわんにゃいとがきまったぞ！\nいまは駆け出しのぺーぺーじゃが立派な騎士になればお主のついてない出来事も減っていくじゃろう！\n頑張って育てるのじゃ！";
	public const string TutorialGachaAfter2 = "今回はわしがわんにゃいとを部屋につれていっておいたのじゃ！\n次回からは[メニュー]の[キャラ追加]から部屋に追加するんじゃぞ！";
	public const string TutorialGohanBefore = "おなかがすいているようじゃな！\nおにぎりを送っておいたからアイテムを開いて、わんにゃいとに持っていってあげるのじゃ！";
	public const string TutorialGohanAfter = "おなかがいっぱいになったようじゃ！\nおなかが減ると、弱くなってしまうので気をつけるのじゃ！こあくもんにいたずらされてしまうぞ！";
	/// <summary>
	/// TutorialClose has no Before/After suffix, and its text says that leaving the app or
	/// switching apps makes in-game time pass.
	/// </summary>
	public const string TutorialClose = "スマホのホームに画面に戻るかアプリを切り替えて、ゲームを再開すると時間が経過してゲームが進むのじゃ！今回は特別にワシが時間を進めるからすぐに再開していいのじゃ！\nさぁやってみるがよいのじゃ！";
	public const string TutorialFirstBattle = "むむ！あれがお主についてない出来事を起こす小悪魔”こあくもん”じゃ！！\n放っておくといたずらされてしまうぞ！\nお主の騎士であるわんにゃいとをスライドしてぶつけて退治するのじゃ！";
	public const string TutorialFirstBattleLevelUp = "レベルアップじゃ！\nすこしずつじゃが立派な騎士に近づいておるぞ！\nさらに仲良くなって新しい一面も見せてくれるようになるのじゃ！\nどんどんこあくもんを退治すると良いのじゃ！";
	public const string TutorialFirstBattleDropItem = "退治したときに落ちたデビットコインやアイテムは、タップもしくはなぞれば拾えるぞ！\nデビットコインはメニューからショップで便利なアイテムと交換できるのじゃ！";
	public const string TutorialPhotoQuestBefore = "むむむ！？さっそくわんにゃいとがさぼって休憩しておるぞ！\nこいつはシャッターチャンスじゃな！\nカメラを押してカメラフレームをスライドさせて、写真を撮るのじゃ！";
	public const string TutorialPhotoQuestAfter = "写真図鑑にある写真を撮れたようじゃな！\n図鑑の写真を撮ると”ゴッドコイン”がもらえたりするんじゃ！\nゴッドコインを貯めると、ゴッドガチャが引けるんじゃ！\n写真図鑑や撮った写真はメニューから確認できるぞ！";
	public const string TutorialSecondBattleAfter = "あぶなかったのぉ。一番上に表示されているパワーストーンのパワーがだいぶ減っておったのじゃ。\nわんにゃいとはパワーストーンの加護を受けているので、パワーがなくなると動けなくなってしまうんじゃ！";
	public const string TutorialSecondBattleAfter2 = "こあくもんがパワーストーンのパワーを奪っていくから、画面からいなくなればちょっとづつ回復していくんじゃ。\n今回は特別にワシがパワーストーンを回復させてやるのじゃ！";
	public const string TutorialSecondBattlePowerStone = "いまので少しわんにゃいとが疲れてしまったようじゃの。\nパワーストーンに入れてわんにゃいとの体力を回復させてあげるとよいのじゃ。";
	public const string TutorialSecondBattlePowerStoneAfter = "わんにゃいとはパワーストーンにいる間、体力が回復するのじゃ。パワーストーンにいるときはこあくもんを退治できんから気をつけるのじゃ。";
	public const string TutorialBossBattleBefore = "むむむ！\nボスこあくもんじゃ！！\nボスこあくもんはとても強力じゃ！\nアイテムでわんにゃいとを強化してから挑むとよいぞ！！\nワシからエナジードリンクをプレゼントしておいたぞ！\nアイテムから使えるんじゃ！";
	/// <summary>
	/// This constant and the three after it end with a trailing \n, unlike the earlier entries.
	/// </summary>
	public const string TutorialBossBattleAfter = "負けてしまったようじゃの・・。\nもっと育てて鍛えるのじゃ！\nボスこあくもんを退治できるくらいに育ったら、お主のよく行く場所にいるこあくもんも退治できるようになるのじゃ！\n";
	public const string TutorialBossBattleAfter2 = "どこに行ってもハッピーになれるようがんばるのじゃ！\n今回は特別にワシがわんにゃいとを回復させておくぞ！\n";
	public const string TutorialFinish = "ではワシの出番はこれで終わりじゃ！わんにゃいとを育てて、お主の周りのついてない出来事がなくなることを祈っておるぞ！\n";
	/// <summary>
	/// Contains \n\n, which leaves one blank line between its second and third sentences.
	/// </summary>
	public const string TutorialFinishAfter = "ついでに言っておくが、このゲームは実際の時間でゲーム内の時間が進むのじゃ。\nご飯でも食べてまた遊びに来てくれると嬉しいのじゃ！\n\nお主が見てない間にもわんにゃいとはこあくもんを退治して守ってくれているはずじゃ！\n";
}
}
