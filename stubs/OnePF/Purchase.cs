// Stand-in for OnePF.Purchase of the OpenIAB plugin: the purchase a succeeded billing event reports.
namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; private set; }

        public Purchase(string sku) { Sku = sku; }
    }
}
