/// <summary>
/// Configuration of the build: the price catalogue and the ids of the outside services.
/// </summary>
public class GameConfData
{
    static GameConfData m_instance;
    public static GameConfData Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new GameConfData();
            return m_instance;
        }
    }

    public PriceManager m_priceManager = new PriceManager();
    public string m_FB_App_Id = "100000000000001";
    public string m_ChartboostAppId = "cb-app-id";
    public string m_ChartboostAppSignature = "cb-app-signature";
    public string m_AppName = "Slots";
}
