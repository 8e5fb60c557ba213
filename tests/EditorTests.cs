using Xunit;

public class EditorTests : SceneTest
{
    [Fact]
    public void EditorSceneStartsWith81Cells()
    {
        Load("Editor");
        Assert.Equal(81, Find("EditorManager/EditorField").transform.childCount);
        Assert.Equal(81, EditorManager.Instance.m_ListEBoard.Count);
        NoExceptions();
    }
}
