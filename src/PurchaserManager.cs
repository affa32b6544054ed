/// <summary>
/// A plain C# purchase manager, not a Unity component, and the Product record it deals in.
/// Initialize builds a one-item catalog from the NoAD template. BuyProductID hands a product to
/// InlandSdkTools and keeps the caller's callback until the SDK reports back through
/// OnPurchaseSuccess, CheckPayCallBack or OnPurchaseFailed. A granted purchase runs the callback,
/// records the spend and raises eventUpdateAllMonetary, which GameADManager uses to refresh the
/// banner.
/// </summary>
public class Product {
    public string productId;
    public string productType;
    public string productName;
    public string productDesc;
    public float price;
    public int num;
    public Product() {
    }
}
public class PurchaserManager {
    private static PurchaserManager m_instance;
    private Product[] StoreProduct;
    private System.Action<Product> BuyCallBack;
    /// <summary>
    /// Template for the only catalog item. Initialize copies its fields into a new Product rather
    /// than storing this object.
    /// </summary>
    public Product NoAD = new Product() {
        productId = "1",
        productType = "增值服务",
        productName = "去广告",
        productDesc = "永久去除被动广告",
        price = 6f,
        num = 1
    };
    private string key_allMonetary = "key_allMonetary";
    public PurchaserManager() {
    }
    public static PurchaserManager instance {
        get {
            if (m_instance == null) {
                m_instance = new PurchaserManager();
            }
            return m_instance;
        }
    }
    public Product[] GetAllProduct() {
        // Leaves an empty array behind, which IsInitialized then treats as initialized, so calling
        // this before Initialize keeps the catalog empty.
        if (StoreProduct == null) {
            StoreProduct = new Product[0];
        }
        return StoreProduct;
    }
    public Product GetProductsByID(string storeid) {
        // Linear search by exact id that returns null for an unknown id. It reads StoreProduct
        // directly, so it throws if Initialize has not run.
        for (int i = 0; i < StoreProduct.Length; i++) {
            if (StoreProduct[i].productId == storeid) {
                return StoreProduct[i];
            }
        }
        return null;
    }
    public void Initialize() {
        if (IsInitialized()) {
            return;
        }
        UnityEngine.Debug.Log("添加商品信息列表");
        System.Collections.Generic.List<Product> products = new System.Collections.Generic.List<Product>();
        products.Add(IniProduct(NoAD.productId, NoAD.productType, NoAD.productName, NoAD.productDesc, NoAD.price, NoAD.num));
        StoreProduct = products.ToArray();
    }
    private Product IniProduct(string productId, string productType, string productName, string productDesc, float price, int num) {
        return new Product() {
            price = price,
            productDesc = productDesc,
            productId = productId,
            productName = productName,
            productType = productType,
            num = num
        };
    }
    private bool IsInitialized() {
        return !(StoreProduct == null);
    }
    public bool BuyProductID(string storeid, System.Action<Product> callBack = null) {
        if (IsInitialized()) {
            Product product = GetProductsByID(storeid);
            // A pending callback blocks new purchases until success or failure clears it. A
            // purchase started without a callback leaves nothing pending.
            if (product != null && (object)BuyCallBack == null) {
                BuyCallBack = callBack;
                InlandSdkTools.instance.BuyProduct(product);
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.productName));
                return true;
            }
            UnityEngine.Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            return false;
        }
        UnityEngine.Debug.Log("BuyProductID FAIL. Not initialized.");
        return false;
    }
    public void OnPurchaseSuccess(string productId) {
        UnityEngine.Debug.Log("购买成功回调" + productId);
        AddGoodsByProductID(productId);
    }
    public void OnPurchaseFailed(string msg) {
        UnityEngine.Debug.Log("购买失败回调" + msg);
        if ((object)BuyCallBack != null) {
            BuyCallBack = null;
        }
    }
    public void CheckPayCallBack(string productId) {
        AddGoodsByProductID(productId);
        UnityEngine.Debug.Log("掉单情况  直接添加");
    }
    private void AddGoodsByProductID(string productId) {
        // A null id passes this check and simply matches no product.
        if (productId == string.Empty) {
            UnityEngine.Debug.Log("提示");
            return;
        }
        Product product = GetProductsByID(productId);
        // Unknown ids grant nothing, but the pending callback is still cleared below.
        if (product != null) {
            if ((object)BuyCallBack != null) {
                BuyCallBack(GetProductsByID(productId));
                BuyCallBack = null;
            }
            AddMonetary(product.price);
            // For the no-ads item this sends 6.0, "1", 1 and 1.0.
            InlandSdkTools.instance.Pay((double)product.price, product.productId, 1, (double)product.num);
        }
        BuyCallBack = null;
    }
    public void UseRedemptionCode(string code) {
        InlandSdkTools.instance.UseCDKEY(code);
    }
    public void UseRedemptionSuccess(string productId) {
        // Redemption results are only logged; no goods are granted here.
        UnityEngine.Debug.Log("CDKEY兑换成功" + productId);
        UnityEngine.Debug.Log("处理cdkey兑换");
    }
    public void UseRedemptionFailed(string msg) {
        UnityEngine.Debug.Log("CDKEY兑换失败:" + msg);
        UnityEngine.Debug.Log("提示cdkey兑换失败");
    }
    public static float NOAD_MONETARY {
        get {
            return InlandSdkTools.instance.GetNoAdAmount();
        }
    }
    public float GetAllMonetary() {
        return InlandSdkTools.instance.GetPayAmount();
    }
    public static event System.Action eventUpdateAllMonetary;
    private void AddMonetary(float value) {
        float total = GetAllMonetary();
        // Writes the SDK's current total plus this price to PlayerPrefs before listeners are
        // notified.
        UnityEngine.PlayerPrefs.SetFloat(key_allMonetary, total + value);
        if ((object)eventUpdateAllMonetary != null) {
            eventUpdateAllMonetary.Invoke();
        }
        UnityEngine.Debug.Log("刷新购买情况（主要是去广告）");
    }
}
