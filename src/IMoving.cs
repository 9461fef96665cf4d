/// <summary>
/// An object that LevelManager moves every frame while it is in its list.
/// </summary>
public interface IMoving
{
    // шаг движения за кадр
    void Move();
}
