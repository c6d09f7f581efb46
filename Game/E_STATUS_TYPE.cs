/// <summary>
/// Status of a purchase answer (PurchaseInfo.m_Result); 0 is success, as ErrorNumber.Success.
/// </summary>
public enum E_STATUS_TYPE
{
	SUCCESS = 0,
}
