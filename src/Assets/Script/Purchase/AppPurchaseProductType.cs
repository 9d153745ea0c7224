/*
 * Defines the four coin packs as a closed set of class instances instead of a plain enum, each
 * carrying its store IDs, coin count, price and display title. The constructor is private and only
 * the four static fields create instances, so callers can compare packs by reference and cannot
 * make new ones. Each property runs a switch on the wrapped TypeEnum and returns the matching
 * private constant. A value outside the switch would fall through to string.Empty or 0, but every
 * instance wraps one of the four listed values. For example, Coin50Product.ProductValue is 50 and
 * Coin50Product.ProductPrice is 240. AppPurchaseManager registers each pack's ProductId with its
 * iOS and Android IDs. Adding a pack means a new TypeEnum member, a static field, new constants, a
 * case in every switch, and a registration in AppPurchaseManager.
 */
namespace Telrinia
{
    public sealed class AppPurchaseProductType
    {
        /// <summary>
        /// These members name the packs for switch statements. The Value property exposes the one
        /// an instance wraps.
        /// </summary>
        public enum TypeEnum
        {
            Coin25Product,
            Coin50Product,
            Coin250Product,
            Coin750Product,
        }

        /// <summary>
        /// These four fields are the only instances. Each wraps the TypeEnum member of the same
        /// name.
        /// </summary>
        public static readonly AppPurchaseProductType Coin25Product = new AppPurchaseProductType(TypeEnum.Coin25Product);
        public static readonly AppPurchaseProductType Coin50Product = new AppPurchaseProductType(TypeEnum.Coin50Product);
        public static readonly AppPurchaseProductType Coin250Product = new AppPurchaseProductType(TypeEnum.Coin250Product);
        public static readonly AppPurchaseProductType Coin750Product = new AppPurchaseProductType(TypeEnum.Coin750Product);

        /// <summary>
        /// The wrapped TypeEnum is fixed at construction, so every property of an instance always
        /// answers for the same pack.
        /// </summary>
        private readonly TypeEnum _value;
        public TypeEnum Value => _value;

        /// <summary>
        /// Each pack uses the same string for its generic, iOS and Android IDs. The store mapping
        /// in AppPurchaseManager therefore points both stores at one identifier per pack.
        /// </summary>
        private const string Coin25ProductId = "jp.co.lanvetro.telrinia.coin_25";
        private const string Coin25IosStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_25";
        private const string Coin25AndroidStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_25";
        /// <summary>
        /// ProductValue is the number of coins in the pack and ProductPrice is the figure shown
        /// after ￥ in the matching display title. For example, 25 coins for 120.
        /// </summary>
        private const int Coin25ProductValue = 25;
        private const int Coin25ProductPrice = 120;
        private const string Coin25ProductDisplayTitle = "ゴッドコイン25枚 ￥120";
        private const string Coin50ProductId = "jp.co.lanvetro.telrinia.coin_50";
        private const string Coin50IosStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_50";
        private const string Coin50AndroidStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_50";
        private const int Coin50ProductValue = 50;
        private const int Coin50ProductPrice = 240;
        private const string Coin50ProductDisplayTitle = "ゴッドコイン50枚 ￥240";
        /// <summary>
        /// The ProductId strings are separate from the ProductValue constants. ProductValue, not
        /// the ID, is the coin count a caller reads.
        /// </summary>
        private const string Coin250ProductId = "jp.co.lanvetro.telrinia.coin_225";
        private const string Coin250IosStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_225";
        private const string Coin250AndroidStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_225";
        private const int Coin250ProductValue = 250;
        private const int Coin250ProductPrice = 1080;
        /// <summary>
        /// The display title includes a line break, and the text after it mentions a bonus. Any
        /// label showing it must allow two lines.
        /// </summary>
        private const string Coin250ProductDisplayTitle = "ゴッドコイン250枚 ￥1080\n（ボーナス+25枚含む）";
        private const string Coin750ProductId = "jp.co.lanvetro.telrinia.coin_625";
        private const string Coin750IosStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_625";
        private const string Coin750AndroidStoreSpecificProductId = "jp.co.lanvetro.telrinia.coin_625";
        private const int Coin750ProductValue = 750;
        private const int Coin750ProductPrice = 3000;
        private const string Coin750ProductDisplayTitle = "ゴッドコイン750枚 ￥3000\n（ボーナス+125枚含む）";

        /// <summary>
        /// The constructor is private, which is why no pack can exist beyond the four static
        /// fields.
        /// </summary>
        private AppPurchaseProductType(TypeEnum value)
        {
            _value = value;
        }

        public string ProductId
        {
            get
            {
                // All six properties share this switch shape, so each new pack needs a case in
                // every one of them.
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25ProductId;
                    case TypeEnum.Coin50Product:
                        return Coin50ProductId;
                    case TypeEnum.Coin250Product:
                        return Coin250ProductId;
                    case TypeEnum.Coin750Product:
                        return Coin750ProductId;
                }

                // This fallback only runs for a TypeEnum value with no case. None of the four
                // instances reaches it.
                return string.Empty;
            }
        }

        public string AndroidStoreSpecificProductId
        {
            get
            {
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25AndroidStoreSpecificProductId;
                    case TypeEnum.Coin50Product:
                        return Coin50AndroidStoreSpecificProductId;
                    case TypeEnum.Coin250Product:
                        return Coin250AndroidStoreSpecificProductId;
                    case TypeEnum.Coin750Product:
                        return Coin750AndroidStoreSpecificProductId;
                }

                return string.Empty;
            }
        }

        public string IosStoreSpecificProductId
        {
            get
            {
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25IosStoreSpecificProductId;
                    case TypeEnum.Coin50Product:
                        return Coin50IosStoreSpecificProductId;
                    case TypeEnum.Coin250Product:
                        return Coin250IosStoreSpecificProductId;
                    case TypeEnum.Coin750Product:
                        return Coin750IosStoreSpecificProductId;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// This is the coin count. For example, Coin250Product gives 250 and Coin750Product gives
        /// 750, with 0 only for an unmatched value.
        /// </summary>
        public int ProductValue
        {
            get
            {
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25ProductValue;
                    case TypeEnum.Coin50Product:
                        return Coin50ProductValue;
                    case TypeEnum.Coin250Product:
                        return Coin250ProductValue;
                    case TypeEnum.Coin750Product:
                        return Coin750ProductValue;
                }

                return 0;
            }
        }

        /// <summary>
        /// This is the price as a whole number. For example, Coin750Product gives 3000, which
        /// matches its title text.
        /// </summary>
        public int ProductPrice
        {
            get
            {
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25ProductPrice;
                    case TypeEnum.Coin50Product:
                        return Coin50ProductPrice;
                    case TypeEnum.Coin250Product:
                        return Coin250ProductPrice;
                    case TypeEnum.Coin750Product:
                        return Coin750ProductPrice;
                }

                return 0;
            }
        }

        /// <summary>
        /// These titles are the fixed text shown for each pack. For example, Coin25Product returns
        /// its one-line title with count and price.
        /// </summary>
        public string ProductDisplayTitle
        {
            get
            {
                switch (_value) {
                    case TypeEnum.Coin25Product:
                        return Coin25ProductDisplayTitle;
                    case TypeEnum.Coin50Product:
                        return Coin50ProductDisplayTitle;
                    case TypeEnum.Coin250Product:
                        return Coin250ProductDisplayTitle;
                    case TypeEnum.Coin750Product:
                        return Coin750ProductDisplayTitle;
                }

                return string.Empty;
            }
        }
    }
}
