namespace tsToolOpt
{
    public class clsToolOpt
    {
        //工具栏按钮; tsTbNone 为未按任何按钮
        public enum tsToolButEnum { tsTbNone, tsTbOk }
    }
}
