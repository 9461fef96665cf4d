/*
 * Forwards pointer hover over an upgrade button to a shared UpSkils controller. On enter it shows
 * the hint for this button's id, and on exit it hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HintButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    // Номер тип_уровня
    [SerializeField]
    private int id;

    public int ID { get { return id; } }

    // доступ к управляющему апгрейдом
    [SerializeField]
    private UpSkils upSkils;

    private void Awake()
    {
        
    }

    // реакция на наведение курсора
    public void OnPointerEnter(PointerEventData eventData)
    {
        
        upSkils.ViewHint(id);
    }

    // реакция на отведение курсора
    public void OnPointerExit(PointerEventData eventData)
    {
        
        upSkils.HideHint();
    }

    /// <summary>
    /// UpSkils.Start calls this for each button it finds, replacing any reference set in the
    /// inspector.
    /// </summary>
    public void SetUpSkils(UpSkils us)
    {
        upSkils = us;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
