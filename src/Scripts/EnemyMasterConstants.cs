/*
 * Holds the description text for each enemy as Japanese prose, one constant per enemy, where \n
 * starts a new line.
 */
namespace Telrinia
{
public static class EnemyMasterConstants
{
	/// <summary>
	/// Most entries put rarity on their own last line after \n, written as one to five ★
	/// characters; Harisen has one star.
	/// </summary>
	public const string HarisenDescription = "はりせんをもったこあくもん。はりせん剣道3段。（こあくもん協会認定）\nレア：★";
	public const string TakkyubinDescription = "はいたついんに変装したこあくもん。ハンコを押そうとするとハリセンをつかう。\nレア：★★";
	public const string RakugakiDescription = "らくがきしているこあくもん。水生クレヨンなので安心！？\nレア：★★★";
	/// <summary>
	/// Kaizyu has no rarity line, and neither do SpaEgg, Discount, ChefTower, Breman, RamenManagers
	/// and Jinbei, so code reading these must not expect every description to contain one.
	/// </summary>
	public const string KaizyuDescription = "大きな怪獣に変装したこあくもん。ごみを散らかしていく。うごきにくい。";
	public const string DorodangoDescription = "どろだんごを作っているこあくもん。作ったどろだんごがもったいないので投げられない。\nレア：★";
	public const string JoggingDescription = "ジョギングしているこあくもん。ゆっくりジョギングして抜かれると抜いてくる。\nレア：★";
	public const string SanpoDescription = "犬？のさんぽをしているこあくもん。\nレア：★★";
	public const string KickBikeDescription = "キックバイクにサーカス乗りしているこあくもん。ふらふらとぶつかりそうになってくる。\nレア：★★★";
	public const string PingPongDescription = "卓球をしているこあくもん。後ろを向くと背中にスマッシュしてくる。\nレア：★";
	public const string MassageDescription = "マッサージしているこあくもん。マッサージ機を占有する。\nレア：★★★★";
	public const string SwimDescription = "およぐこあくもん。バタ足で水をかけてくる。\nレア：★★★";
	public const string SpaEggDescription = "温泉卵をピッチングマシーンで発射するこあくもん。温泉卵は発泡スチロール製。";
	public const string CartDescription = "カートにのって暴走してるこあくもん。お店のカートではなくマイカートなのがこだわり。\nレア：★★";
	public const string TomatoDescription = "トマトに変装したこあくもん。赤い液をとばしてくるが洗濯すると簡単に落ちる。\nレア：★";
	public const string ChococornetDescription = "チョココロネに変装したこあくもん。顔しかでてないのでうごけない。\nレア：★★★★";
	public const string DiscountDescription = "割引を装って高く買わせようとしているこあくもん。レジで普通に清算させるため特に意味はない。";
	public const string PainageDescription = "ウェイターに変装してパイ投げしてくるこあくもん。パイはタオルで簡単に落ちる特別製。\nレア：★";
	public const string DrinkBarDescription = "ドリンクバーをバケツで汲んで空にしているこあくもん。一気飲みで飲み干す。\nレア：★★★★";
	public const string HamburgLunchDescription = "ハンバーグエビフライランチに変装したこあくもん。テーブルに座っていたずらチャンスをうがかっている。\nレア：★★★";
	public const string ChefTowerDescription = "シェフに変装したこあくもんたち。料理から目を離している隙に味を整えてとてもおいしくする。";
	public const string MonkeyDescription = "サルに変装してバナナを投げてくるこあくもん。バナナの皮でだれも転ばないので不思議がっている。\nレア：★";
	public const string PandaDescription = "パンダに変装したこあくもん。笹でくすぐってくる。\nレア：★★★";
	/// <summary>
	/// Kappa and Urashima have the highest rarity in this list, five stars.
	/// </summary>
	public const string KappaDescription = "河童に変装したこあくもん。河童は動物でないことに気づいていない。\nレア：★★★★★";
	public const string BremanDescription = "森の音楽隊に変装したこあくもん。いたずらそっちのけで練習に励んでいる。バンド名はザ・デビートルズ。";
	public const string YugiriDescription = "湯切りしているこあくもん。大げさに湯切りして水をとばしてくる。\nレア：★";
	public const string NicomiDescription = "スープを煮込んでいるこあくもん。わずかに味を変えて「あれ？」と常連だけが一瞬この味だったけ？と悩む。\nレア：★★";
	public const string RamenDiverDescription = "ラーメンに潜っていたずらしようとしているこあくもん。ラーメンはすっかり冷えて伸びっているので熱くない。\nレア：★★★";
	public const string RamenManagersDescription = "ラーメンの店長たちに変装したこあくもん。インスタントラーメンを作るのは得意。";
	public const string ChianagoDescription = "チンアナゴに変装したこあくもん。顔しかだせないので驚かすことしかできない。\nレア：★";
	public const string UrashimaDescription = "うらしまたろう？に変装したこあくもん。白い粉で前を見えなくしてくる。\nレア：★★★★★";
	public const string PenguinDescription = "ペンギンに変装したこあくもん。ペンギンの赤ちゃんたちがついてきてどうしようか悩んでいる。\nレア：★★";
	/// <summary>
	/// Jinbei, like every other entry without a rarity line, ends on 。 with no trailing newline.
	/// </summary>
	public const string JinbeiDescription = "じんべいざめのボートに乗ったこあくもん。すっかりレジャーを楽しんでいる。";
}
}
