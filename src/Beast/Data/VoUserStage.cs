/*
 * Stage record: stage id, status and star count.
 */
namespace Beast.Data
{
	public class VoUserStage : AbstractPropUser
    {
		public int stageId;
		public int status;
		public int star;
	}
}
