/// <summary>
/// A purchase outcome: m_Result 0 means success, then payment and merchandise types, amounts and
/// names.
/// </summary>
public struct PurchaseInfo {
	public int m_Result;
    public ItemType m_PaymentType;
    public int m_PaymentAmount;

    public ItemType m_MerchandiseType;
    public int m_MerchandiseAmount;

    public string m_PaymentTypeName;
    public string m_MerchandiseTypeName;
};
