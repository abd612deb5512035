/// <summary>
/// ModalPanel 에 띄울 문구와 버튼 두 개(없으면 그 버튼을 숨긴다).
/// </summary>
public class ModalPanelDetails
{
    public string question;
    public EventButtonDetails button1Details;
    public EventButtonDetails button2Details;
}
