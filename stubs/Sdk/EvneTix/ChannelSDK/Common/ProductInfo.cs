using System;


/// <summary>
/// 商品信息
/// </summary>
namespace EvneTix.ChannelSDK.Common
{
    /// <summary>
    /// Read-only description of one product, set once in the constructor.
    /// </summary>
    public class ProductInfo
    {

        /// <summary>
        /// The id must match the one configured for the product in the plugin's backend.
        /// </summary>
        private string ProductID;     //商品id  在插件的相应后台配置的ID
        private string ProductName;  //商品名称
        private string ProductDes;   //商品描述
        /// <summary>
        /// The price is held as a string and returned exactly as given, with no parsing.
        /// </summary>
        private string ProductPrice;//商品价格
        public ProductInfo(string _id, string _name, string _Des, string _Price)
        {
            ProductID = _id;
            ProductName = _name;
            ProductDes = _Des;
            ProductPrice = _Price;
        }

        public string getProductID()
        {
            return ProductID;
        }



        public String getProductName()
        {
            return ProductName;
        }



        public String getProductDes()
        {
            return ProductDes;
        }

        public string getProductPrice()
        {
            return ProductPrice;
        }
    }
}
