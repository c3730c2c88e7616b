/*
 * Reads and writes debit vouchers, their detail lines, voucher definitions and trips in SQL Server
 * through ADO.NET. Most methods open their own connection from
 * DAL.DAL_GENERAL.str_connection_string. The voucher writes run the header statement and then the
 * detail-line statements inside one transaction, commit, and only then write a LOGS entry. Most
 * writes first return null when DAL.DAL_GENERAL.logs_flag is 0. Readers fill a DataTable, map its
 * first row onto a model object, and Debit_Get rebuilds the detail grid for two voucher types.
 * Trip writes save the trip row and then pass a voucher built by Trip_Voucher to Debit_Add or
 * Debit_Update, so a trip and its voucher share one id.
 */
#pragma warning disable 1591

namespace DAL_SQL
{
    using System.Data.SqlClient;

    	using MODEL;
	using System.Data;
	using System.Data.SqlTypes;
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    /// <summary>
    /// Holds only static members; the empty constructor does nothing, so callers use the methods
    /// directly on the type.
    /// </summary>
    public class DAL_Debit
    {
        public DAL_Debit()
        {

        }

         /// <summary>
         /// Returns one more than the largest deb_id in Debit, or 1 when the table is empty,
         /// because isnull turns the empty MAX into 0.
         /// </summary>
         public static int Debit_New_NO()
        {


            SqlCommand cmd2 = new SqlCommand();
            int x = 0;

            SqlConnection cnn2 = new SqlConnection();
            cnn2.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd2.Connection = cnn2;
            cmd2.CommandType = CommandType.Text;
            string str = @"select isnull(max(deb_id),0) + 1  FROM   Debit " ;

            cmd2.CommandText = str;
      
            try
            {
            
                cnn2.Open();
                x = Convert.ToInt32(cmd2.ExecuteScalar());
                return x;
            }
            catch (Exception ex)
            {
                throw ex;
            }
           finally
            {
                cnn2.Close();
            }
        }

        /// <summary>
        /// Voucher numbers run separately per deb_TypeId. For example, with type 2 vouchers
        /// numbered 4 and 9 and type 5 numbered 30, ty = 2 gives 10 and a type with no rows gives
        /// 1. ty is an int, so its text in the query can only be a number.
        /// </summary>
        public static int Voucher_New_NO(int ty)
        {


            SqlCommand cmd2 = new SqlCommand();
            int x = 0;

            SqlConnection cnn2 = new SqlConnection();
            cnn2.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd2.Connection = cnn2;
            cmd2.CommandType = CommandType.Text;
            string str = @"select isnull(max(deb_VoucherNo),0) + 1  from Debit  where deb_TypeId = " + Convert.ToString(ty);

            cmd2.CommandText = str;

            try
            {

                cnn2.Open();
                x = Convert.ToInt32(cmd2.ExecuteScalar());
                return x;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn2.Close();
            }
        }
        
         /// <summary>
         /// Applies the same max-plus-one rule to def_id in DEBIT_DEF, giving 1 for an empty table.
         /// </summary>
         public static int Debit_Def_New_NO()
        {


            SqlCommand cmd2 = new SqlCommand();
            int x = 0;

            SqlConnection cnn2 = new SqlConnection();
            cnn2.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd2.Connection = cnn2;
            cmd2.CommandType = CommandType.Text;
            string str = @"select isnull(max(def_id),0) + 1  FROM   DEBIT_DEF " ;

            cmd2.CommandText = str;
      
            try
            {
            
                cnn2.Open();
                x = Convert.ToInt32(cmd2.ExecuteScalar());
                return x;
            }
            catch (Exception ex)
            {
                throw ex;
            }
           finally
            {
                cnn2.Close();
            }
        }
        
        /// <summary>
        /// Inserts the voucher header and then one DEBIT_DETAILS row per row of deb.DetailsTable on
        /// a single transaction. Returns the new deb_id from scope_identity, or null when logs_flag
        /// is 0. Returns 0 when a SqlException other than number 547 was caught and rolled back;
        /// number 547 is rolled back and rethrown.
        /// </summary>
        public static int? Debit_Add(Debit deb)
        {
               if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
          
            int id = 0;
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               // The detail inserts need the id returned by the header insert, so both run on this
               // connection and transaction and are committed together at the end.
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
              // deb_EnteredDateTime comes from the server clock via getdate(), and the modified
              // user and time stay null until Debit_Update fills them. scope_identity in the same
              // batch returns the identity created by this insert in this scope.
              string q1 = @"Insert into DEBIT 
               (deb_VoucherNo,deb_Code,deb_TypeId,deb_Date,deb_AccountId,deb_OtherAccountId,deb_OtherDailyAccountId,job_id,deb_bill_id,deb_cost_total,
               deb_Statement,deb_other_statement,deb_Tot,deb_Adjust,deb_Notes,deb_HasDetails ,deb_EnteredUser,deb_EnteredDateTime,
               deb_CashIn, deb_CashOut,deb_ModifiedUser,deb_ModifiedDateTime
               )
               
               values (@deb_VoucherNo,@deb_Code,@deb_TypeId,@deb_Date,@deb_AccountId,@deb_OtherAccountId,@deb_OtherDailyAccountId,@job_id,@deb_bill_id,@deb_cost_total,
               @deb_Statement,@deb_other_statement,@deb_Tot,@deb_Adjust,@deb_Notes,@deb_HasDetails ,@deb_EnteredUser,getdate(),
               @deb_CashIn, @deb_CashOut,null,null )                           
               ;  select scope_identity()  " ;


                // The command is bound to the open transaction; SqlClient refuses a command on
                // this connection without it while the transaction is pending.
                SqlCommand cmd1 = new SqlCommand(q1, cnn, tran);
                cmd1.CommandType = CommandType.Text;
  

                // deb.No is the voucher number; for trip vouchers it is the trip id set by
                // Trip_Voucher.
                cmd1.Parameters.AddWithValue("@deb_VoucherNo", deb.No);
          

                SqlParameter par2 = cmd1.Parameters.AddWithValue("@deb_Code", deb.Code);
                SqlParameter par3 = cmd1.Parameters.AddWithValue("@deb_TypeId", deb.TypeId);
               

                SqlParameter par4 = cmd1.Parameters.AddWithValue("@deb_Date", deb.Date);
                SqlParameter par5 = cmd1.Parameters.AddWithValue("@deb_AccountId", deb.FromAccId);

                // Null optional references are sent as DBNull.Value, because AddWithValue with a
                // plain null leaves the parameter without a value and the command fails.
                if (deb.ToAccId != null)
                {
                    cmd1.Parameters.AddWithValue("@deb_OtherAccountId", deb.ToAccId);
                }
                else
                {
                    cmd1.Parameters.AddWithValue("@deb_OtherAccountId", DBNull.Value);
                }

                if (deb.ToDailyAccId != null)
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_OtherDailyAccountId", deb.ToDailyAccId);
                }
                else
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_OtherDailyAccountId", DBNull.Value );

                }
                if (deb.JobId != null )
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@job_id", deb.JobId);
                }
                else
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@job_id", DBNull.Value);

                }

                 if (deb.BillId != null)
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_bill_id", deb.BillId);
                }
                else
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_bill_id", DBNull.Value);
                }

                   if (deb.Cost != null)
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_cost_total", deb.Cost);
                }
                else
                {
                    SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_cost_total", DBNull.Value);
                }


     
                SqlParameter par7 = cmd1.Parameters.AddWithValue("@deb_Statement", deb.Statement);
                  // deb_other_statement is always null on insert.
                  cmd1.Parameters.AddWithValue("@deb_other_statement", DBNull.Value);

                SqlParameter par8 = cmd1.Parameters.AddWithValue("@deb_Notes", deb.Notes);
              

                SqlParameter par9 = cmd1.Parameters.AddWithValue("@deb_Tot", deb.Tot);

                SqlParameter par10 = cmd1.Parameters.AddWithValue("@deb_HasDetails",deb.HasDetails);

                SqlParameter par11 = cmd1.Parameters.AddWithValue("@deb_Adjust", deb.Adjust);
                // The entering user comes from the logged-in user in DAL.DAL_GENERAL.Entered_user,
                // not from deb.
                SqlParameter par12 = cmd1.Parameters.AddWithValue("@deb_EnteredUser", DAL.DAL_GENERAL.Entered_user.usr_id);
             


                // Cash columns follow the voucher type. A Constants.Debit voucher with Tot 100
                // stores CashIn 100 and CashOut null. A Constants.Credit voucher with Tot 100
                // stores CashIn null and CashOut -100. Any other type stores null in both. The
                // balance queries below sum deb_cashin and deb_cashout.
                if (deb.TypeId == Constants.Debit)
                    cmd1.Parameters.AddWithValue("@deb_CashIn", deb.Tot );
                else
                {
                    SqlParameter par14 = cmd1.Parameters.AddWithValue("@deb_CashIn", DBNull.Value);
                }

                if (deb.TypeId ==Constants.Credit)
                    cmd1.Parameters.AddWithValue("@deb_CashOut", -deb.Tot);
                else
                {
                    SqlParameter par16 = cmd1.Parameters.AddWithValue("@deb_CashOut", DBNull.Value);
                }
           

                // ExecuteScalar returns the scope_identity value as a decimal, which
                // Convert.ToInt32 turns into the new deb_id.
                id = Convert.ToInt32(cmd1.ExecuteScalar());




                // An empty DetailsTable stores a header with no lines. A null DetailsTable throws
                // here before the commit, so nothing is saved.
                foreach (DataRow row in deb.DetailsTable.Rows)
                {               

                    // Each details row must have deb_text, deb_quantity, deb_value, deb_details,
                    // deb_fac_id, deb_image_id, deb_item_id, deb_bill_total, deb_buy, deb_curr_id,
                    // deb_curr_factor and deb_curr_date; the row indexer throws on a missing
                    // column.
                    string q2 = @"INSERT INTO DEBIT_DETAILS (deb_id,deb_text,deb_quantity,deb_value,deb_details,
                                 deb_fac_id, deb_item_id, deb_image_id,deb_bill_total,
                                deb_buy,deb_curr_id ,deb_curr_factor ,
                                deb_curr_date ,deb_identical      
                   )
                   Values
                   (@deb_id,@deb_text,@deb_quantity,@deb_value,@deb_details,
                   @deb_fac_id, @deb_item_id, @deb_image_id,@deb_bill_total,
                                @deb_buy,@deb_curr_id ,@deb_curr_factor ,@deb_curr_date,
                   @deb_identical)
                           ";


                    SqlCommand cmd2 = new SqlCommand(q2, cnn, tran);
                    cmd2.CommandType = CommandType.Text;
                 

                   

                SqlParameter par21 = cmd2.Parameters.AddWithValue("@deb_id", id);
                SqlParameter par17 = cmd2.Parameters.AddWithValue("@deb_text", row [ "deb_text"]);
                SqlParameter par18 = cmd2.Parameters.AddWithValue("@deb_quantity", row["deb_quantity"]);

                SqlParameter par19 = cmd2.Parameters.AddWithValue("@deb_value", row [ "deb_value"]);

                // deb_identical is read from the row only for Constants.Debit_defs vouchers, so
                // other details tables, such as the one Trip_Voucher builds, may omit that column.
                // All other types store 0.
                if (deb.TypeId == Constants.Debit_defs)
                {
                    SqlParameter par21x = cmd2.Parameters.AddWithValue("@deb_identical", row["deb_identical"]);

                }
                else
                {
                    SqlParameter par21x = cmd2.Parameters.AddWithValue("@deb_identical", 0 );

                }
                // A null deb_details is stored as an empty string, so this method never writes
                // null to that column.
                if (row["deb_details"] == DBNull.Value)
                    cmd2.Parameters.AddWithValue("@deb_details", "");
                else
                    cmd2.Parameters.AddWithValue("@deb_details", row["deb_details"]);
                SqlParameter par2gf = cmd2.Parameters.AddWithValue("@deb_fac_id", row["deb_fac_id"]);
                SqlParameter par22 = cmd2.Parameters.AddWithValue("@deb_image_id", row["deb_image_id"]);
                SqlParameter par23 = cmd2.Parameters.AddWithValue("@deb_item_id", row["deb_item_id"]);
                SqlParameter par23gf = cmd2.Parameters.AddWithValue("@deb_bill_total", row["deb_bill_total"]);
                SqlParameter par23sdgf = cmd2.Parameters.AddWithValue("@deb_buy", row["deb_buy"]);

                SqlParameter par6m = cmd2.Parameters.AddWithValue("@deb_curr_id", row["deb_curr_id"]);
                SqlParameter par6x = cmd2.Parameters.AddWithValue("@deb_curr_factor", row["deb_curr_factor"]);
                SqlParameter par6v = cmd2.Parameters.AddWithValue("@deb_curr_date", row["deb_curr_date"]);

                int r6 = cmd2.ExecuteNonQuery();



             }

                // The log entry is written only after the commit, so a rolled-back insert leaves
                // no log.
                tran.Commit();
              

                   LOGS l = new LOGS ();
                    l.F_Code = Constants.Log_Factory_code;
                    l.T_Code = Constants.Log_Transaction_code;
                  l.Notes = "";

                    l.Id = id;
                    l.ModifiedNotes = Constants.Log_Transaction_new;

                    l.Write();

               
                
                    
                
            }
            catch (SqlException sqex)
            {
                tran.Rollback();
                // Callers read 0 as a failed insert.
                id = 0;

               
                   // Only error number 547 reaches the caller; every other SqlException ends in a
                   // return of 0.
                   if (sqex.Number == 547)  throw sqex;  
              

            }
             finally
            {
               cnn.Close();

             }

            return id;

        }      


         /// <summary>
         /// Updates the header row named by deb.Id, then deletes all its DEBIT_DETAILS rows and
         /// inserts deb.DetailsTable afresh, all in one transaction. notes is written to
         /// deb_notes_modify and to the log. Returns true after commit and false after a caught
         /// SqlException other than 547. Returns null when logs_flag is 0.
         /// </summary>
         public static bool? Debit_Update(Debit deb, string notes)
        {
              if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
          
               
            bool x = false;
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
                // The SET clause is assembled from fragments. Each later fragment starts with a
                // comma, so any fragment added here must do the same and must come before the
                // final where fragment.
                List<string> lines = new List<string>();
                // deb_other_statement and the entered user and time are not in this SET list, so
                // an edit keeps their stored values.
                lines.Add(@"Update Debit set 
                                        deb_VoucherNo =@deb_VoucherNo,
                                        deb_Code =@deb_Code,
                                        deb_TypeId =@deb_TypeId,
                                        deb_Date =@deb_Date,
                                        deb_AccountId =@deb_AccountId,
                                        deb_OtherAccountId =@deb_OtherAccountId,
                                        deb_Statement =@deb_Statement,
                                        deb_Tot =@deb_Tot,
                                        deb_Adjust =@deb_Adjust,
                                        deb_Notes =@deb_Notes,
                                        deb_HasDetails =@deb_HasDetails , 
                                        deb_ModifiedUser=@deb_ModifiedUser,
                                        deb_ModifiedDateTime=getdate()");
                lines.Add(", deb_notes_modify =  @deb_notes_modify");

                lines.Add(", deb_bill_id =  @deb_bill_id");
                lines.Add(", job_id =  @job_id");
                lines.Add(", deb_cost_total=  @deb_cost_total");

               
                    lines.Add(", deb_OtherDailyAccountId =@deb_OtherDailyAccountId ");
                lines.Add(", deb_CashIn =@deb_CashIn ");
                lines.Add(", deb_CashOut =@deb_CashOut ");

               

                lines.Add("where deb_Id=@deb_Id");

              

                // Joining with single spaces yields one UPDATE statement ending in where
                // deb_Id=@deb_Id.
                string q1 = String.Join(" ", lines);
                SqlCommand cmd1 = new SqlCommand(q1, cnn, tran);
                cmd1.CommandType = CommandType.Text;


                    

                    SqlParameter par1 = cmd1.Parameters.AddWithValue("@deb_VoucherNo", deb.No);
                SqlParameter par2 = cmd1.Parameters.AddWithValue("@deb_TypeId", deb.TypeId);
                SqlParameter par3 = cmd1.Parameters.AddWithValue("@deb_Date",deb.Date);
                SqlParameter par4 = cmd1.Parameters.AddWithValue("@deb_AccountId", deb.FromAccId);


                if (deb.ToAccId != null)
                {
                    SqlParameter par5 = cmd1.Parameters.AddWithValue("@deb_OtherAccountId", deb.ToAccId);
                }
                else
                {
                    SqlParameter par5 = cmd1.Parameters.AddWithValue("@deb_OtherAccountId", DBNull.Value);
                }

                if ( deb.ToDailyAccId != null  )
                {
                    SqlParameter parcc = cmd1.Parameters.AddWithValue("@deb_OtherDailyAccountId", deb.ToDailyAccId);
                }
                else
                {
                    SqlParameter parcc = cmd1.Parameters.AddWithValue("@deb_OtherDailyAccountId", DBNull.Value);
                }

           

                SqlParameter par6 = cmd1.Parameters.AddWithValue("@deb_Statement", deb.Statement);
                           
                SqlParameter par7 = cmd1.Parameters.AddWithValue("@deb_Tot", deb.Tot);



                SqlParameter par9 = cmd1.Parameters.AddWithValue("@deb_Code",deb.Code);
                SqlParameter par10 = cmd1.Parameters.AddWithValue("@deb_Adjust",deb.Adjust);
                


                SqlParameter par11 = cmd1.Parameters.AddWithValue("@deb_Notes",deb.Notes );
               
                SqlParameter par12 = cmd1.Parameters.AddWithValue("@deb_HasDetails",deb.HasDetails);
                SqlParameter par13 = cmd1.Parameters.AddWithValue("@deb_Id", deb.Id);
                SqlParameter par14 = cmd1.Parameters.AddWithValue("@deb_ModifiedUser", DAL.DAL_GENERAL.Entered_user.usr_id);
               


                // A null notes value stores null in deb_notes_modify, while an empty string, as
                // Trip_Update passes, stores an empty string.
                if (notes != null ) cmd1.Parameters.AddWithValue("@deb_notes_modify", notes);
                else cmd1.Parameters.AddWithValue("@deb_notes_modify", DBNull.Value );
                
                if(deb.BillId  != null) cmd1.Parameters.AddWithValue("@deb_bill_id", deb.BillId);
                else cmd1.Parameters.AddWithValue("@deb_bill_id", DBNull.Value );
            
                if (deb.JobId  != null) cmd1.Parameters.AddWithValue("@job_id", deb.JobId);
                else cmd1.Parameters.AddWithValue("@job_id", DBNull.Value);

                if (deb.Cost != null) cmd1.Parameters.AddWithValue("@deb_cost_total", deb.Cost);
                else cmd1.Parameters.AddWithValue("@deb_cost_total", DBNull.Value);

                // Applies the same cash rule as Debit_Add, so editing a voucher's type or total
                // also moves its cash columns. For example, a Credit of 80 edited into a Debit of
                // 80 gets CashIn 80 and CashOut null.
                if (deb.TypeId == Constants.Debit) cmd1.Parameters.AddWithValue("@deb_CashIn", deb.Tot);
                else cmd1.Parameters.AddWithValue("@deb_CashIn", DBNull.Value);

                if (deb.TypeId == Constants.Credit) cmd1.Parameters.AddWithValue("@deb_CashOut", -deb.Tot);
                else cmd1.Parameters.AddWithValue("@deb_CashOut", DBNull.Value);

                   
                int r1 = cmd1.ExecuteNonQuery();

           


                    // Details are replaced rather than matched: every stored line of the voucher
                    // is deleted and DetailsTable is inserted in its place, so a row removed from
                    // the table is gone after the commit.
                    string q2 = @"DELETE FROM DEBIT_DETAILS where deb_id=@deb_id41";


                SqlCommand cmd2 = new SqlCommand(q2, cnn, tran);
                cmd2.CommandType = CommandType.Text;
                SqlParameter par141 = cmd2.Parameters.AddWithValue("@deb_id41", deb.Id );

                int r2 = cmd2.ExecuteNonQuery();


                foreach (DataRow row in deb.DetailsTable.Rows)
                {





                    string q4 = @"INSERT INTO DEBIT_DETAILS (deb_id,deb_text,deb_quantity,deb_value,deb_details,
                                 deb_fac_id, deb_item_id, deb_image_id,deb_bill_total,
                                deb_buy,deb_curr_id ,deb_curr_factor ,
                                deb_curr_date ,deb_identical   )
                   Values
                   (@deb_id,@deb_text,@deb_quantity,@deb_value,@deb_details,
                   @deb_fac_id, @deb_item_id, @deb_image_id,@deb_bill_total,
                   @deb_buy,@deb_curr_id ,@deb_curr_factor ,
                   @deb_curr_date,   @deb_identical)
                           ";


                    SqlCommand cmd4 = new SqlCommand(q4, cnn, tran);
                    cmd4.CommandType = CommandType.Text;



                // Lines are keyed by deb.Id, the existing voucher id, not by a new identity.
                SqlParameter par21 = cmd4.Parameters.AddWithValue("@deb_id", deb.Id);
                SqlParameter par17 = cmd4.Parameters.AddWithValue("@deb_text", row["deb_text"]);
                SqlParameter par18 = cmd4.Parameters.AddWithValue("@deb_quantity",row ["deb_quantity"]);

                SqlParameter par19 = cmd4.Parameters.AddWithValue("@deb_value", row["deb_value"]);

                    if (deb.TypeId == Constants.Debit_defs)
                    {
                        SqlParameter par21x = cmd4.Parameters.AddWithValue("@deb_identical", row["deb_identical"]);

                    }
                    else
                    {
                        SqlParameter par21x = cmd4.Parameters.AddWithValue("@deb_identical", 0);

                    }



                    // Convert.ToString turns a DBNull deb_details into an empty string, the same
                    // result Debit_Add gets with its explicit check.
                    SqlParameter par2gfde = cmd4.Parameters.AddWithValue("@deb_details", Convert.ToString(row["deb_details"]));
                SqlParameter par2gf = cmd4.Parameters.AddWithValue("@deb_fac_id", row ["deb_fac_id"]);

                SqlParameter par22 = cmd4.Parameters.AddWithValue("@deb_image_id",row ["deb_image_id"] );
                SqlParameter par23 = cmd4.Parameters.AddWithValue("@deb_item_id",row ["deb_item_id"] );
                SqlParameter par23gf = cmd4.Parameters.AddWithValue("@deb_bill_total", row["deb_bill_total"]);
                SqlParameter par23sdgf = cmd4.Parameters.AddWithValue("@deb_buy",row ["deb_buy"]);

           
                     SqlParameter par6m = cmd4.Parameters.AddWithValue("@deb_curr_id", row ["deb_curr_id"]);
                    SqlParameter par6x = cmd4.Parameters.AddWithValue("@deb_curr_factor", row ["deb_curr_factor"]);
                    SqlParameter par6v = cmd4.Parameters.AddWithValue("@deb_curr_date",row ["deb_curr_date"]);


                int r4 = cmd4.ExecuteNonQuery();


    

                }


               // x becomes true only here, after the commit; the log below carries the caller's
               // notes.
               tran.Commit();
               x = true;
              


                LOGS l = new LOGS();

                l.F_Code = Constants.Log_Factory_code;
                l.T_Code = Constants.Log_Transaction_code;
                l.Notes = notes;
                l.Id = deb.Id;
                l.ModifiedNotes = Constants.Log_Transaction_edit;

                l.Write();
                
  
            }
            catch (SqlException sqex)
            {
                tran.Rollback();
                x = false;

               
                  if (sqex.Number == 547) throw sqex;
           

            }
             finally
            {
               cnn.Close();

             }
 
            return x;

        }  
         /// <summary>
         /// Sets deb_identical on every detail line of voucher deb_id to the same value. Unlike the
         /// other writers, it skips the logs_flag check and writes no log. Returns true after
         /// commit, including for a voucher with no lines, and false when a SqlException is caught
         /// and rolled back.
         /// </summary>
         public static bool Debit_Update_Identical(int deb_id , bool identical)
        {
            
            bool x = false;
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
                List<string> lines = new List<string>();
                lines.Add(@"Update Debit_Details set deb_identical=@deb_identical where deb_id=@deb_id1"  );
               

               

                string q1 = String.Join(" ", lines);
                SqlCommand cmd1 = new SqlCommand(q1, cnn, tran);
                cmd1.CommandType = CommandType.Text;


                   

                SqlParameter par1 = cmd1.Parameters.AddWithValue("@deb_identical", identical);
                  SqlParameter par33 = cmd1.Parameters.AddWithValue("@deb_id1", deb_id);

                int r1 = cmd1.ExecuteNonQuery();

 


               tran.Commit();
               x = true;
              

                  
  
            }
            catch (SqlException sqex)
            {
                tran.Rollback();
              cnn.Close();
                x = false;
            }
             finally
            {
               cnn.Close();

             }
 
            return x;

        }


        /// <summary>
        /// Keeps the Debit row but marks it with deb_not_effictive = 1, records the modifying user
        /// and notes, and clears deb_CashIn and deb_CashOut so sums of those columns stop counting
        /// it. It then deletes the voucher's detail lines and the payment rows whose job_id equals
        /// deb_id. Returns true unless a SqlException was caught and rolled back, and null when
        /// logs_flag is 0.
        /// </summary>
        public static bool? Debit_Delete(int deb_id, string notes)
        {
            if (DAL.DAL_GENERAL.logs_flag == 0)
                return null;
            bool x = true; 
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {

                // The voucher is loaded on its own connection before any change, to supply the id
                // for the log entry.
                Debit deb = Debit_Get(deb_id);
                List<string> lines = new List<string>();
                lines.Add(@"Update Debit set deb_not_effictive=1");
                lines.Add(", deb_ModifiedUser=@deb_ModifiedUser");
                lines.Add(", deb_ModifiedDateTime=getdate()");
                lines.Add(", deb_notes_modify=@deb_notes_modify");
                lines.Add(", deb_CashIn=Null ");
                lines.Add(", deb_CashOut=Null ");    
                // deb_id is an int, so the text appended here is always a number.
                lines.Add("where deb_Id=" + Convert.ToString(deb_id));

              

                string q0 = String.Join(" ", lines);
                SqlCommand cmd0 = new SqlCommand(q0, cnn, tran);
                cmd0.CommandType = CommandType.Text;
                cmd0.Parameters.AddWithValue("@deb_ModifiedUser", DAL.DAL_GENERAL.Entered_user.usr_id);
                if (notes != null) cmd0.Parameters.AddWithValue("@deb_notes_modify", notes);
                else cmd0.Parameters.AddWithValue("@deb_notes_modify", DBNull.Value);
               

                int r0 = cmd0.ExecuteNonQuery();



                string q2 = @"delete from debit_details where deb_id=" + Convert.ToString(deb_id);


                SqlCommand cmd2 = new SqlCommand(q2, cnn, tran);
                cmd2.CommandType = CommandType.Text;

                int r2 = cmd2.ExecuteNonQuery();


                // Payment rows are matched on their job_id against the voucher's deb_id.
                string q3 = @"DELETE FROM payment where job_id=" + Convert.ToString(deb_id);
                SqlCommand cmd3 = new SqlCommand(q3, cnn, tran);
                cmd3.CommandType = CommandType.Text;

                int r3 = cmd3.ExecuteNonQuery();



                // The commit covers the header flag, the removed lines and the removed payments
                // together.
                tran.Commit();
              

                                 LOGS l = new LOGS ();
                    l.F_Code = Constants.Log_Factory_code;
                    l.T_Code = Constants.Log_Transaction_code;
                  l.Notes = notes;
                    l.Id = deb.Id ;
                    l.ModifiedNotes = Constants.Log_Transaction_del;

                    l.Write();





            }
            catch (SqlException sqex)
            {
                tran.Rollback();
                cnn.Close();
               
                // A failure returns false rather than rethrowing, even for error 547.
                x = false;
            }
             cnn.Close();
 
            return x;

        }

        /// <summary>
        /// Loads voucher deb_id with its account names, then its detail lines ordered by
        /// deb_row_no. When no header row matches, No is 0 and the other header fields keep their
        /// defaults. Types 3 and 4 get a reshaped details grid; every other type gets the lines as
        /// stored. Any exception is rethrown after the connection is closed.
        /// </summary>
        public static Debit Debit_Get(int deb_id)
        {
            DataTable dataM = new DataTable();
            Debit m = new Debit();

            SqlConnection cnn = new SqlConnection ();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

         
              // The two left joins to factory supply the name and type of the main and the other
              // account, and still return the voucher when an account has no factory row.
              string str =@"SELECT     deb_Id,deb_VoucherNo,deb_Code,deb_TypeId,deb_Date,deb_AccountId,deb_OtherAccountId,deb_OtherDailyAccountId
,deb_Statement,deb_Tot,deb_Cost,deb_Adjust,deb_Notes,deb_HasDetails,deb_EnteredUser,deb_EnteredDateTime,deb_EnteredMachineName,
deb_EnteredPcName,deb_ModifiedUser,deb_ModifiedDateTime,deb_ModifiedMachineName,deb_ModifiedPcName
,deb_notes_modify,deb_CashIn,deb_CashOut,ff1.fac_name as deb_fac_name , ff2.fac_name deb_fac_other_name
,deb_bill_id , job_id , deb_cost_total , deb_buy
,ff1.fac_type as deb_fac_name_type  , ff2.fac_type as deb_fac_name_otehr_type

FROM         Debit deb
left join factory ff1 on ff1.fac_id = deb.deb_AccountId left join factory ff2 on ff2.fac_id = deb.deb_OtherAccountId 

 WHERE  deb_Id= " + Convert.ToString (deb_id);

            try
            {
                cnn.Open();
                SqlDataAdapter da = new SqlDataAdapter(str, cnn);
                da.Fill(dataM);

           

                if (dataM.Rows.Count > 0)
                {
                  m.No = Convert.ToInt32(dataM.Rows[0]["deb_VoucherNo"]);
                  if (dataM.Rows[0]["deb_code"] == System.DBNull.Value) m.Code = null;
                    else 
                        m.Code = Convert.ToInt32(dataM.Rows[0]["deb_code"]);  

                  if (dataM.Rows[0]["deb_bill_id"] == System.DBNull.Value) m.BillId = null;
                    else 
                   m.BillId =    Convert.ToInt32(dataM.Rows[0]["deb_bill_id"]);
                      // deb_date is read through its text form and Formating.StoD into the decimal
                      // Date field.
                      m.Date = Formating.StoD(Convert.ToString(dataM.Rows[0]["deb_date"]));
                  m.FromAccId = Convert.ToInt32(dataM.Rows[0]["deb_AccountId"]);   
                  

                  if (dataM.Rows[0]["deb_otherAccountId"] == System.DBNull.Value)
                      m.ToAccId = null;
                  else 
                        m.ToAccId  = Convert.ToInt32(dataM.Rows[0]["deb_otherAccountId"]);


                  // ToDailyAccId, Cost, JobId and Buy are set only when their column is not null;
                  // otherwise they keep their defaults.
                  if (dataM.Rows[0]["deb_OtherDailyAccountId"] != System.DBNull.Value)
                        m.ToDailyAccId = Convert.ToInt32(dataM.Rows[0]["deb_OtherDailyAccountId"]);

                


                  m.Tot = Convert.ToDecimal(dataM.Rows[0]["deb_Tot"]);
                  if (dataM.Rows[0]["deb_cost_total"] != System.DBNull.Value )
                       m.Cost = Convert.ToDecimal(dataM.Rows[0]["deb_cost_total"]);
                  m.Adjust = Convert.ToInt32(dataM.Rows[0]["deb_Adjust"]);
                              
                  m.Statement = Convert.ToString(dataM.Rows[0]["deb_Statement"]);
                  
                if (dataM.Rows[0]["job_id"] != System.DBNull.Value)
                    m.JobId = Convert.ToInt32(dataM.Rows[0]["job_id"]);

                if (dataM.Rows[0]["deb_buy"] != System.DBNull.Value)
                    m.Buy = Convert.ToInt32(dataM.Rows[0]["deb_buy"]);
                  
                  
                   m.Id = Convert.ToInt32(dataM.Rows[0]["deb_Id"]);
                   m.TypeId = Convert.ToInt32(dataM.Rows[0]["deb_TypeId"]);
               }   
               else m.No = 0;     

                   DataTable dat = new DataTable();
                   // DAL_DETAILS.Debit_Details_Get takes a raw where and order clause; deb_id is
                   // an int, so the inserted text stays numeric.
                   dat = DAL.DAL_DETAILS.Debit_Details_Get(" where deb_id = " + Convert.ToString(deb_id) + " order by deb_row_no ");
               

         

                   // Type 3 keeps only the lines whose deb_buy equals ToAccId and puts a summary
                   // row for that account first. CopyToDataTable throws when no line matches, and
                   // that exception reaches the caller through the rethrow below.
                   if (m.TypeId == 3)
                    {
                    
                  
                        m.DetailsTable = dat.Select("deb_buy=" + m.ToAccId.ToString()).CopyToDataTable();

                        DataRow dr2 = m.DetailsTable.NewRow();
                        // The account for ToAccId supplies the number, name and parent for the
                        // summary row. GetValueOrDefault passes 0 when ToAccId is null.
                        ACCOUNT tar = DAL_ACCOUNT.GET(m.ToAccId.GetValueOrDefault());

                        dr2["fac_id"] = tar.ACC_NUMBER;

                        dr2["deb_voucher_no"] = m.No;
                        dr2["fac_name"] = tar.ACC_NAME;

                        dr2["fac_type"] = tar.ACC_parent_number;

                        dr2["deb_buy"] = 1;

                        // For type 3 the summary row shows Cost as its value, with factor 1 and
                        // deb_buy 1. Type 4 below swaps this, using value 0, Cost as the factor
                        // and deb_buy 0.
                        dr2["deb_value"] = m.Cost;
                        dr2["deb_factor"] = 1;
                        dr2["deb_AccountId"] = m.FromAccId;
                        dr2["deb_Tot"] = m.Tot;

                        // Inserting at index 0 places the summary row before all the filtered
                        // lines.
                        m.DetailsTable.Rows.InsertAt(dr2, 0);

                    }
                   else if (m.TypeId == 4)
                    {
                        m.DetailsTable = dat.Select("deb_buy=" + m.ToAccId.ToString()).CopyToDataTable();

                        DataRow dr2 = m.DetailsTable.NewRow();
                        ACCOUNT tar = DAL_ACCOUNT.GET(m.ToAccId.GetValueOrDefault());

                        dr2["fac_id"] = tar.ACC_NUMBER;

                        dr2["deb_value"] = 0;
                        dr2["deb_factor"] = m.Cost;
                        dr2["fac_name"] = tar.ACC_NAME;
                        dr2["deb_buy"] = 0;

                        dr2["fac_type"] = tar.ACC_parent_number;
                        dr2["deb_AccountId"] = m.FromAccId;
                        dr2["deb_Tot"] = m.Tot;

                        dr2["deb_voucher_no"] = m.No;
                       

                        // Type 4 appends its summary row after the filtered lines instead.
                        m.DetailsTable.Rows.Add(dr2);
                        
                    }
                   else
                   m.DetailsTable = dat;

              
            }
            catch (Exception ex)
            {
                throw ex;
            }
             finally
            {
               cnn.Close();

             }

            return m;

        }

         /// <summary>
         /// Same loading as Debit_Get, but the header comes from DELETE_DEBIT. Cost is never read
         /// here.
         /// </summary>
         public static Debit Delete_Debit_Get(int op_id)
        {
            DataTable dataM = new DataTable();
            Debit m = new Debit();

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
        


       // DELETE_DEBIT is read with SELECT *, so every column named below must exist in that table;
       // deb_bill_id, the other daily account and deb_buy are not read here.
       string str = @"SELECT   *

FROM         DELETE_DEBIT deb

 WHERE  deb_id= " + Convert.ToString(op_id);
      

            try
            {
                cnn.Open();
                SqlDataAdapter da = new SqlDataAdapter(str, cnn);
                int x = da.Fill(dataM);

           

                if (dataM.Rows.Count > 0)
                {
                  m.No = Convert.ToInt32(dataM.Rows[0]["deb_VoucherNo"]);

                  if (dataM.Rows[0]["deb_code"] == System.DBNull.Value) m.Code = null;
                    else 
                        m.Code = Convert.ToInt32(dataM.Rows[0]["deb_code"]);  

                         m.Date = Formating.StoD(Convert.ToString(dataM.Rows[0]["deb_date"]));
                  m.FromAccId = Convert.ToInt32(dataM.Rows[0]["deb_AccountId"]);   
                  

                  if (dataM.Rows[0]["deb_otherAccountId"] == System.DBNull.Value)
                      m.ToAccId = null;
                  else
                      m.ToAccId = Convert.ToInt32(dataM.Rows[0]["deb_otherAccountId"]);


                  m.Tot = Convert.ToDecimal(dataM.Rows[0]["deb_Tot"]);
  
                  m.Adjust = Convert.ToInt32(dataM.Rows[0]["deb_Adjust"]);
                              
                  m.Statement = Convert.ToString(dataM.Rows[0]["deb_Statement"]);

                  if (dataM.Rows[0]["job_id"] != System.DBNull.Value)
                      m.JobId = Convert.ToInt32(dataM.Rows[0]["job_id"]);

                   m.Id = Convert.ToInt32(dataM.Rows[0]["deb_Id"]);
                   m.TypeId = Convert.ToInt32(dataM.Rows[0]["deb_TypeId"]);
               }  
               else m.No = 0;

                   DataTable dat = new DataTable();
                   // Detail lines still come from DAL_DETAILS.Debit_Details_Get, the same source
                   // Debit_Get uses, filtered by op_id.
                   dat = DAL.DAL_DETAILS.Debit_Details_Get(" where  deb_id = " + Convert.ToString(op_id) + " order by deb_row_no ");
                   if (m.TypeId == 3)
                    {
                        m.DetailsTable = dat.Select("deb_buy=" + m.ToAccId.ToString()).CopyToDataTable();

                        DataRow dr2 = m.DetailsTable.NewRow();
                        ACCOUNT tar = DAL_ACCOUNT.GET(m.ToAccId.GetValueOrDefault());

                        dr2["fac_id"] = tar.ACC_NUMBER;

                        dr2["deb_voucher_no"] = m.No;
                        dr2["fac_name"] = tar.ACC_NAME;

                        dr2["fac_type"] = tar.ACC_parent_number;

                        dr2["deb_buy"] = 1;


                        dr2["deb_value"] = m.Cost;
                        dr2["deb_factor"] = 1;
                        dr2["deb_AccountId"] = m.FromAccId;
                        dr2["deb_Tot"] = m.Tot;

                        m.DetailsTable.Rows.InsertAt(dr2, 0);
                    }
                   else if (m.TypeId == 4)
                    {
                        m.DetailsTable = dat.Select("deb_buy=" + m.ToAccId.ToString()).CopyToDataTable();

                        DataRow dr2 = m.DetailsTable.NewRow();
                        ACCOUNT tar = DAL_ACCOUNT.GET(m.ToAccId.GetValueOrDefault());

                        dr2["fac_id"] = tar.ACC_NUMBER;

                        dr2["deb_value"] = 0;
                        dr2["deb_factor"] = m.Cost;
                        dr2["fac_name"] = tar.ACC_NAME;
                        dr2["deb_buy"] = 0;

                        dr2["fac_type"] = tar.ACC_parent_number;
                        dr2["deb_AccountId"] = m.FromAccId;
                        dr2["deb_Tot"] = m.Tot;

                        dr2["deb_voucher_no"] = m.No;


                        m.DetailsTable.Rows.Add(dr2);
                        
                    }
                   else
                   m.DetailsTable = dat;

               
              
            }
            catch (Exception ex)
            {
                throw ex;
            }
             finally
            {
               cnn.Close();

             }

            return m;

        }


        
         public static DataTable Debit_Daily(string cond, int acc_id, DateTime start_date, DateTime end_date)
        {

            
             
                 DataTable dataM = new DataTable();
            

       DataTable dataM3 = new DataTable();

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
        

 
           // Every SELECT in the union lists the same thirteen columns in the same order, as UNION
           // ALL requires, starting with an unchecked bit column and ending with a TOT_BALANCE of
           // 0.0.
           string str =  @"SELECT        CAST(0 AS bit) AS optionsCheckBox, deb_Date, deb_VoucherNo, deb_Id, deb_AccountId, deb_OtherAccountId

, deb_TypeId,deb_Code, deb_Tot,deb_cost_total,deb_Adjust,deb_bill_id,0.0 as TOT_BALANCE
FROM            debit ";  
			
            // With acc_id 0 the query is a single SELECT filtered by cond.
            str = str + cond;
          
            // When acc_id is not zero, the query becomes three SELECTs joined by UNION ALL: the
            // first uses cond alone, the second takes rows whose deb_OtherAccountId is acc_id, and
            // the third uses cond plus either account being acc_id. UNION ALL keeps duplicates, so
            // a row matching more than one part comes back more than once.
            if (acc_id != 0 ) str = str + " union all " +  @" select CAST(0 AS bit) AS optionsCheckBox,deb_Date, deb_VoucherNo, deb_Id, deb_AccountId, deb_OtherAccountId

, deb_TypeId, deb_Code,deb_Tot,deb_cost_total,deb_Adjust,deb_bill_id,0.0 as TOT_BALANCE
from debit where deb_OtherAccountId = " +	

 Convert.ToString (acc_id) ;
      if (acc_id != 0) str = str +  @" union all " +  @" 
SELECT        CAST(0 AS bit) AS optionsCheckBox, deb_Date, deb_VoucherNo, deb_Id, deb_AccountId, deb_OtherAccountId

, deb_TypeId,deb_Code, deb_Tot,deb_cost_total,deb_Adjust,deb_bill_id,0.0  as TOT_BALANCE
FROM            debit   ";

              // The third SELECT appends " and (...)" to cond, so cond must end inside a where
              // clause for the text to parse.
              if (acc_id != 0) str = str + cond;

            // This order by sorts the whole union by deb_date.
            if (acc_id != 0) str = str + " and ( deb_AccountId= " + Convert.ToString(acc_id) + " or deb_OtherAccountId =" + Convert.ToString(acc_id) + @")      order by deb_date " ;

            else str = str + @" order by deb_date ";

            SqlCommand cmd2 = new SqlCommand(str, cnn);
            cmd2.CommandType = CommandType.Text;
            // Both date parameters are bound even when cond does not mention them; SQL Server
            // accepts unused parameters.
            SqlParameter par = cmd2.Parameters.AddWithValue("@start_date", start_date);
            SqlParameter par1 = cmd2.Parameters.AddWithValue("@end_date", end_date);

            try
            {
                cnn.Open();

                      SqlDataAdapter da = new SqlDataAdapter (cmd2);
                      int x =  da.Fill (dataM3 );
                // Clone copies only the schema; rows are imported below in grouped order.
                dataM = dataM3.Clone();

                // Rows are visited in deb_typeid order. Each visited row is followed by every row
                // with its voucher number and type 11, and by the first row with its voucher
                // number and type 15.
                DataView V = dataM3.DefaultView;
                V.Sort = "deb_typeid";
                DataTable sortedDT = V.ToTable();
                foreach (DataRow row in sortedDT.Rows)
                {
                    // Select(...)[0] takes the first row with this deb_Id, so a row returned twice
                    // by the union is imported once per occurrence, each time as that first copy.
                    DataRow newRow = dataM3.Select("deb_Id = " + Convert.ToString(row ["deb_id"] ) ) [0];
                    dataM.ImportRow(newRow );
                    // For example, rows A (type 1, voucher 7) and B (type 11, voucher 7) give A, B
                    // on A's turn and B, B on B's own turn, so the output holds A, B, B, B.
                    DataRow[] newRowR2 = dataM3.Select("deb_VoucherNo =" + Convert.ToString(row["deb_VoucherNo"]) + " and deb_TypeId = 11");
                    DataRow[] newRowR1;
                    for (int i=0; i < newRowR2.Length; i++)
                        dataM.ImportRow(newRowR2[i]);

                    newRowR1 = dataM3.Select("deb_VoucherNo =" + Convert.ToString(row["deb_VoucherNo"]) + " and deb_TypeId = 15");
                    if (newRowR1.Length > 0)
                        dataM.ImportRow(newRowR1[0]);

                }
            }
                
                catch (SqlException sqex)
            {
                throw sqex;
            }
             finally
            {
               cnn.Close();

             }

            return dataM;



       
        }
        

        
         /// <summary>
         /// Returns deb_tot, deb_typeid and deb_date for rows of account acc_id dated on or after
         /// day_date whose deb_type is 5. There is no end date, so every later row is included.
         /// </summary>
         public static DataTable Debit_Box_Get(DateTime day_date, int acc_id)
        {

            
             DataTable dataM = new DataTable();
            

        

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
        

           string  str = @"SELECT        deb_tot, deb_typeid, deb_date from debit where deb_date >= @day_date and deb_type = 5 
and deb_accountid = " + Convert.ToString(acc_id);
       

            SqlCommand cmd2 = new SqlCommand(str, cnn);
            cmd2.CommandType = CommandType.Text;
            SqlParameter par = cmd2.Parameters.AddWithValue("@day_date", day_date);
        

            try
            {
                cnn.Open();

                      SqlDataAdapter da = new SqlDataAdapter (cmd2);
                   int x =  da.Fill (dataM );
            }
                
                catch (SqlException sqex)
            {
                throw sqex;
            }
             finally
            {
               cnn.Close();

             }

            return dataM;



       
        }




        
        
         /// <summary>
         /// Returns the balance of account fid up to and including date d as SUM(deb_cashin) minus
         /// SUM(deb_cashout) over vw_debit. For the default currency all rows count; for any other
         /// currency only rows with that deb_curr_id count. For example, cash-in of 500 and 200
         /// with cash-out of 150 gives 550.
         /// </summary>
         public static decimal Factory_balance_Date_get(int fid, int cur_id, DateTime d)
        {

            
            
        

            SqlCommand cmd2 = new SqlCommand();

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd2.Connection = cnn;
            cmd2.CommandType = CommandType.Text;

            // isnull makes an account with no rows return 0. fid and cur_id are ints, so the
            // concatenated text is numeric, and d goes in as a parameter.
            if (cur_id == Constants.Default_Currency_ID)
                cmd2.CommandText = "select isnull(SUM(deb_cashin),0)-isnull(SUM(deb_cashout),0) from vw_debit" +
                " where deb_AccountId =" + Convert.ToString( fid)  + @" and deb_Date <= @d1";

            else
           cmd2.CommandText = "select isnull(SUM(deb_cashin),0)-isnull(SUM(deb_cashout),0) from vw_debit" +
               " where  deb_AccountId =" + Convert.ToString( fid)  + @" and deb_curr_id =" + Convert.ToString(cur_id) + @" and deb_Date <= @d1";
      
                              
            SqlParameter par = cmd2.Parameters.AddWithValue("@d1", d);
           

   
            DataTable oper_dt = new DataTable();

            try
            {
                cnn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd2);
                int x = da.Fill(oper_dt);
                cnn.Close();
                // An aggregate with no GROUP BY returns exactly one row, so Rows[0][0] always
                // exists.
                return Convert.ToDecimal(oper_dt.Rows[0][0]);

            
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();

            }

        }


        
         /// <summary>
         /// Runs the same balance query as Factory_balance_Date_get, but builds the connection
         /// string here instead of taking str_connection_string.
         /// </summary>
         public static decimal Factory_balance_Date_link_get(int fid, int cur_id, DateTime d)
        {

            
            
        

            SqlCommand cmd2 = new SqlCommand();
            SqlConnection cnn = new SqlConnection();
            // The Data Source is the text returned by DAL_CURR.Currency_Get_Symb("$"), and the
            // catalog is DAL.DAL_GENERAL.current_settings as text.
            string Curr = DAL.DAL_CURR.Currency_Get_Symb("$");
          // When that text equals "$", the connection string has no Integrated Security entry;
          // otherwise Integrated Security=True is added.
          if (Curr.Equals("$"))
                cnn.ConnectionString = "Data Source=" + Curr + ";Initial Catalog=" + Convert.ToString(DAL.DAL_GENERAL.current_settings)  + ";";
            else
                cnn.ConnectionString = "Data Source=" + Curr + ";Initial Catalog=" + Convert.ToString(DAL.DAL_GENERAL.current_settings)  + ";Integrated Security=True;";

          cmd2.Connection = cnn;
            cmd2.CommandType = CommandType.Text;

             if (cur_id == Constants.Default_Currency_ID)
                cmd2.CommandText = "select isnull(SUM(deb_cashin),0)-isnull(SUM(deb_cashout),0) from vw_debit" +
                " where deb_AccountId =" + Convert.ToString( fid)  + @" and deb_Date <= @d1";

             else
             cmd2.CommandText = "select isnull(SUM(deb_cashin),0)-isnull(SUM(deb_cashout),0) from vw_debit" +
               " where  deb_AccountId =" + Convert.ToString( fid)  + @" and deb_curr_id =" + Convert.ToString(cur_id) + @" and deb_Date <= @d1";
              

      
                              
            SqlParameter par = cmd2.Parameters.AddWithValue("@d1", d);
           

   
            DataTable oper_dt = new DataTable();

            try
            {
                cnn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd2);
                int x = da.Fill(oper_dt);
                cnn.Close();
                return Convert.ToDecimal(oper_dt.Rows[0][0]);

            
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();

            }

        }
        


         /// <summary>
         /// Inserts one Debit_Def row with no detail lines and returns its identity. Returns null
         /// when logs_flag is 0, and 0 after a caught SqlException other than 547.
         /// def_not_effictive starts at 0, and the modified user and time start as null.
         /// </summary>
         public static int? Debit_Def_Add(DEBIT_DEF def)
        {
               if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
          
            int id = 0;
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
              string q1 = @"Insert into Debit_Def 
               (def_from_acc_id,def_to_acc_id,def_desc,def_item_id,
                def_buy ,def_curr_id,def_ency_id,
                def_quantity ,def_value,def_notes,def_details,
               def_ModifiedUser,def_ModifiedDateTime,def_not_effictive)
               
               values (@def_from_acc_id,@def_to_acc_id,@def_desc,@def_item_id,
               @def_buy,@def_curr_id,@def_ency_id,
               @def_quantity,@def_value,@def_notes,@def_details, Null,Null,0 )
                ;  select scope_identity()  " ;


                SqlCommand cmd1 = new SqlCommand(q1, cnn, tran);
                cmd1.CommandType = CommandType.Text;
                
                SqlParameter par2 = cmd1.Parameters.AddWithValue("@def_from_acc_id", def.from_acc_id ); 
                SqlParameter par3  =  cmd1.Parameters.AddWithValue("@def_to_acc_id", def.to_acc_id); 
                  SqlParameter par6  =  cmd1.Parameters.AddWithValue("@def_desc", def.def_desc); 
                  SqlParameter par66  =  cmd1.Parameters.AddWithValue("@def_item_id", def.item_id); 
                   SqlParameter par9 = cmd1.Parameters.AddWithValue("@def_buy", def.buy); 

                  SqlParameter par7 = cmd1.Parameters.AddWithValue("@def_curr_id", def.curr_id);
                  SqlParameter par8 = cmd1.Parameters.AddWithValue("@def_ency_id", def.ency_id);

                SqlParameter par1 = cmd1.Parameters.AddWithValue("@def_quantity", def.quantity); 

                SqlParameter par6d = cmd1.Parameters.AddWithValue("@def_value", def.value); 

                SqlParameter par2d = cmd1.Parameters.AddWithValue("@def_notes", def.def_notes); 


                  SqlParameter par2dx = cmd1.Parameters.AddWithValue("@def_details", def.def_details); 
                
                id = Convert.ToInt32 (cmd1.ExecuteScalar());

                tran.Commit();
               

                   LOGS l = new LOGS ();
                    l.F_Code = Constants.Log_Factory_code;
                    l.T_Code = Constants.Log_Transaction_code;
                  l.Notes = "";

                    l.Id = id;
                    l.ModifiedNotes = Constants.Log_Transaction_new;

                    l.Write();
               
                
                    
                
            }
            catch (SqlException sqex)
            {
                tran.Rollback();
                id = 0;

                if (sqex.Number == 547) throw sqex;
            }
             finally
            {
               cnn.Close();

             }

            return id;

        } 
        
         /// <summary>
         /// Updates the Debit_def row named by def.def_Id with every field of def and stamps the
         /// modifying user and the server time. Returns true after commit, false after a caught
         /// SqlException other than 547, and null when logs_flag is 0.
         /// </summary>
         public static bool? Debit_Def_Update(DEBIT_DEF def)
        {
              if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
          
               
            bool x = false;
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
                List<string> lines = new List<string>();
                lines.Add(@"Update Debit_def set 
                                        
                                        def_from_acc_id =@def_from_acc_id,
                                        def_to_acc_id =@def_to_acc_id,
                                        def_desc =@def_desc,
                                        def_item_id =@def_item_id,
                                        def_buy =@def_buy,
                                        def_curr_id =@def_curr_id,
                                        def_ency_id =@def_ency_id,
                                        def_quantity =@def_quantity,
                                        def_value =@def_value,
                                        def_notes =@def_notes,
                                        def_details =@def_details , 
                                        
                                        def_ModifiedUser=@def_ModifiedUser,
                                        def_ModifiedDateTime=getdate() ");

                lines.Add("where def_Id=@def_Id");


                string q1 = String.Join(" ", lines);
                SqlCommand cmd1 = new SqlCommand(q1, cnn, tran);
                cmd1.CommandType = CommandType.Text;

                SqlParameter par2 = cmd1.Parameters.AddWithValue("@def_from_acc_id", def.from_acc_id );
                SqlParameter par21 = cmd1.Parameters.AddWithValue("@def_to_acc_id", def.to_acc_id);
                SqlParameter par31 = cmd1.Parameters.AddWithValue("@def_desc", def.def_desc);
                SqlParameter par61 = cmd1.Parameters.AddWithValue("@def_item_id", def.item_id);
                 SqlParameter par6612 = cmd1.Parameters.AddWithValue("@def_buy", def.buy);
                SqlParameter par32 = cmd1.Parameters.AddWithValue("@def_curr_id", def.curr_id);
                SqlParameter par32x = cmd1.Parameters.AddWithValue("@def_ency_id", def.ency_id);

                SqlParameter par1 = cmd1.Parameters.AddWithValue("@def_quantity", def.quantity );
                   SqlParameter par611 = cmd1.Parameters.AddWithValue("@def_value", def.value );
                SqlParameter par2d1 = cmd1.Parameters.AddWithValue("@def_notes", def.def_notes);

                  SqlParameter par2dx1 = cmd1.Parameters.AddWithValue("@def_details", def.def_details);

                  SqlParameter par2dmu = cmd1.Parameters.AddWithValue("@def_ModifiedUser", DAL.DAL_GENERAL.Entered_user.usr_id);


                  SqlParameter par2dx12 = cmd1.Parameters.AddWithValue("@def_Id", def.def_Id);
  

                   
                int r1 = cmd1.ExecuteNonQuery();

 

         
             
                 
                tran.Commit();
                x = true;

                  LOGS l = new LOGS ();
                    l.F_Code = Constants.Log_Factory_code;
                    l.T_Code = Constants.Log_Transaction_code;
                  l.Notes = "";

                    l.Id = def.def_Id;
                    l.ModifiedNotes = Constants.Log_Transaction_edit;

                    l.Write();
                
            }
          
                
            
            catch (SqlException sqex)
            {
                tran.Rollback();
                x = false;

                if (sqex.Number == 547) throw sqex;
            }
             finally
            {
               cnn.Close();

             }
 
            return x;

        }


        /// <summary>
        /// Hard-deletes a definition: first the Debit_def row, then its debit_def_inventory rows by
        /// inv_def_id and its debit_def_payment rows by op_ret_def, all in one transaction. Returns
        /// true after commit, false after a caught SqlException, and null when logs_flag is 0.
        /// </summary>
        public static bool? Debit_Def_Delete( int def_id )
        {
            
               
            bool x = false; 
            if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
          
             // The definition is loaded on a separate connection before the transaction starts.
             DEBIT_DEF def = Debit_Def_Get (def_id);
        
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cnn.Open();
          
               SqlTransaction tran = cnn.BeginTransaction();
            
            try
            {
                // Because the steps share one transaction, a failure in a later delete also
                // restores the definition row removed here.
                string q0 = @"Delete from debit_def where def_id =" + def_id ;

                SqlCommand cmd0 = new SqlCommand(q0, cnn, tran);
                cmd0.CommandType = CommandType.Text;


                int r0 = cmd0.ExecuteNonQuery();

                string q3 = @"delete from debit_def_inventory  where inv_def_id=" + Convert.ToString(def_id);


                SqlCommand cmd03 = new SqlCommand(q3, cnn, tran);
                cmd03.CommandType = CommandType.Text;

                int r03 = cmd03.ExecuteNonQuery();

                string q31 = @"delete from debit_def_payment  where op_ret_def=" + Convert.ToString(def_id);


                SqlCommand cmd04 = new SqlCommand(q31, cnn, tran);
                cmd04.CommandType = CommandType.Text;

                int r04 = cmd04.ExecuteNonQuery();

              
                          tran.Commit();

                  
                          LOGS l = new LOGS();

                          l.F_Code = Constants.Log_Factory_code;
                          l.T_Code = Constants.Log_Transaction_code;
                          l.Notes = "";
                          // The log entry carries Id 0 rather than def_id.
                          l.Id = 0;
                          l.ModifiedNotes = Constants.Log_Transaction_del;

                          l.Write();


                x = true;
            }
            catch (SqlException ex)
            {
                tran.Rollback();

               cnn.Close();
                x = false;
            }
             cnn.Close();
 
            return x;

        }


        
         /// <summary>
         /// Loads definition def_id with its item's packet number and retail price and the target
         /// account's tax code. The inner joins mean a definition whose item or to-account has no
         /// matching row is not found, and def_Id is then 0. def_total_tdy is computed in the query
         /// as quantity times value, for example 3 × 2.5 = 7.5.
         /// </summary>
         public static DEBIT_DEF Debit_Def_Get(int def_id)
        {
            DataTable dataM = new DataTable();
            DEBIT_DEF m = new DEBIT_DEF();

          
            
                


            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
        

                
               string str = @"SELECT        def_id,def_from_acc_id,def_to_acc_id,def_desc,def_item_id,def_details,def_ency_id,
               dd.def_buy , item_packet_no1,dd.def_ency_id,ac.ACC_tax_code,
                   dd.def_curr_id,dd.def_quantity,dd.def_value,def_notes, dd.def_quantity * dd.def_value AS def_total_tdy,item_retail1
FROM            DEBIT_DEF dd
inner JOIN   Item ON dd.def_item_id = item.item_id 
inner join  ACCOUNT ac on ac.ACC_number = dd.def_to_acc_id  

WHERE  def_id= " + Convert.ToString (def_id);




            try
            {
                cnn.Open();
                SqlDataAdapter da = new SqlDataAdapter(str, cnn);
              int x =  da.Fill(dataM);

           

                if (dataM.Rows.Count > 0)
                {
                  m.def_Id = Convert.ToInt32(dataM.Rows[0]["def_id"]);

                  // quantity, value and total go through their text form and Formating.StoD, while
                  // retail uses Convert.ToDecimal directly.
                  m.quantity = Formating.StoD(Convert.ToString(dataM.Rows[0]["def_quantity"]));
                  m.value = Formating.StoD(Convert.ToString(dataM.Rows[0]["def_value"]));
                  m.total = Formating.StoD(Convert.ToString(dataM.Rows[0]["def_total_tdy"]));

                  m.from_acc_id = Convert.ToInt32(dataM.Rows[0]["def_from_acc_id"]);

                  m.to_acc_id = Convert.ToInt32(dataM.Rows[0]["def_to_acc_id"]);

                  m.retail = Convert.ToDecimal(dataM.Rows[0]["item_retail1"]);

                  m.def_desc = Convert.ToString(dataM.Rows[0]["def_desc"]);

                  m.item_id = Convert.ToInt32(dataM.Rows[0]["def_item_id"]);

                  m.buy = Convert.ToInt32(dataM.Rows[0]["def_buy"]);

                  m.curr_id = Convert.ToInt32(dataM.Rows[0]["def_curr_id"]);

                  m.ency_id = Convert.ToInt32(dataM.Rows[0]["def_ency_id"]);

                  m.def_details = Convert.ToString(dataM.Rows[0]["def_details"]);

                  m.def_notes = Convert.ToString(dataM.Rows[0]["def_notes"]);
               
               }       
               else m.def_Id = 0;
                

               
              
            }
            catch (Exception ex)
            {
                throw ex;
            }
             finally
            {
               cnn.Close();

             }

            return m;

        }

         /// <summary>
         /// Returns one more than the largest TRP_ID among trips of type ty, or 1 when that type
         /// has none. For example, type 2 trips with ids 4 and 9 give 10.
         /// </summary>
         public static int Trip_New_NO(int ty)
        {
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            SqlCommand cmd = new SqlCommand("SELECT ISNULL(MAX(TRP_ID), 0) + 1 FROM TRIP WHERE TRP_TYPE = @TRP_TYPE", cnn);
            cmd.Parameters.AddWithValue("@TRP_TYPE", ty);
            try
            {
                cnn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            finally { cnn.Close(); }
        }

         /// <summary>
         /// Inserts the TRIP row on its own connection and, once that succeeds, stores the trip's
         /// voucher through Debit_Add. Returns trp.TRP_ID when Debit_Add returns an id above 0, and
         /// 0 otherwise; the trip row is already saved by then and stays.
         /// </summary>
         public static int? Trip_Add(TRIP trp)
        {
               if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            SqlCommand cmd = new SqlCommand(@"INSERT INTO TRIP (TRP_ID, TRP_TYPE, TRP_NUMBER, TRP_DATE, CUR_ID, CUR_PRICE, TRP_NOTE, TRP_AMOUNT,
                TRP_AMOUNT_DRIVER, TRP_AMOUNT_WINER, ACC_ID_CAR, ACC_ID_CLIENT, ACC_ID_DRIVER, ACC_ID_WINER, BIL_NO)
                VALUES (@TRP_ID, @TRP_TYPE, @TRP_NUMBER, @TRP_DATE, @CUR_ID, @CUR_PRICE, @TRP_NOTE, @TRP_AMOUNT, @TRP_AMOUNT_DRIVER,
                @TRP_AMOUNT_WINER, @ACC_ID_CAR, @ACC_ID_CLIENT, @ACC_ID_DRIVER, @ACC_ID_WINER, @BIL_NO)", cnn);
            Trip_Parameters(cmd, trp);
            try
            {
                cnn.Open();
                cmd.ExecuteNonQuery();
            }
            finally { cnn.Close(); }
            // Debit_Add returns null only when logs_flag is 0, which was checked above; a null
            // compares as not greater than 0 and gives 0.
            return Debit_Add(Trip_Voucher(trp)) > 0 ? trp.TRP_ID : 0;
        }

         /// <summary>
         /// Updates the TRIP row by TRP_ID and then brings its voucher in line. Returns false when
         /// no trip row has that id, leaving vouchers untouched; otherwise returns the result of
         /// Debit_Add or Debit_Update.
         /// </summary>
         public static bool? Trip_Update(TRIP trp)
        {
               if (DAL.DAL_GENERAL.logs_flag == 0)
              	return null;
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            SqlCommand cmd = new SqlCommand(@"UPDATE TRIP SET TRP_TYPE=@TRP_TYPE, TRP_NUMBER=@TRP_NUMBER, TRP_DATE=@TRP_DATE, CUR_ID=@CUR_ID,
                CUR_PRICE=@CUR_PRICE, TRP_NOTE=@TRP_NOTE, TRP_AMOUNT=@TRP_AMOUNT, TRP_AMOUNT_DRIVER=@TRP_AMOUNT_DRIVER,
                TRP_AMOUNT_WINER=@TRP_AMOUNT_WINER, ACC_ID_CAR=@ACC_ID_CAR, ACC_ID_CLIENT=@ACC_ID_CLIENT, ACC_ID_DRIVER=@ACC_ID_DRIVER,
                ACC_ID_WINER=@ACC_ID_WINER, BIL_NO=@BIL_NO WHERE TRP_ID=@TRP_ID", cnn);
            Trip_Parameters(cmd, trp);
            try
            {
                cnn.Open();
                if (cmd.ExecuteNonQuery() == 0) return false;
            }
            finally { cnn.Close(); }
            // The trip's voucher is rewritten, or written when the trip has none.
            Debit voucher = Trip_Voucher(trp);
            // The voucher is found by deb_Code and deb_VoucherNo both equal to the trip id, the
            // values Trip_Voucher sets; the trip id is passed for @p0. If several rows match, the
            // first is used.
            DataTable found = DAL.DAL_GENERAL.select_values("SELECT deb_Id FROM DEBIT WHERE deb_Code = @p0 AND deb_VoucherNo = @p0", trp.TRP_ID);
            // With no voucher found, a new one is inserted, and true means Debit_Add returned an
            // id above 0.
            if (found.Rows.Count == 0) return Debit_Add(voucher) > 0;
            // Setting Id makes Debit_Update rewrite that row and replace its lines; the empty
            // notes string is stored in deb_notes_modify.
            voucher.Id = DAL.DAL_GENERAL.To_Int(found.Rows[0][0]);
            return Debit_Update(voucher, "");
        }

         /// <summary>
         /// A trip's voucher, numbered and coded with the trip's id: a receipt debits the car and
         /// credits the company, any other trip credits the client and debits the company. Its
         /// two lines carry the amount, as a positive value on the debit side and a negative one
         /// on the credit side. deb_Date takes the date as days since 1900-01-01, the number SQL
         /// Server reads as that date.
         /// </summary>
         static Debit Trip_Voucher(TRIP trp)
        {
            // A receipt is a trip whose type equals DAL.DAL_GENERAL.st_trip_receipt; every other
            // type takes the client branch.
            bool receipt = trp.TRP_TYPE == DAL.DAL_GENERAL.st_trip_receipt;
            int acc_id = receipt ? trp.ACC_ID_CAR : trp.ACC_ID_CLIENT, company = DAL.DAL_GENERAL.Get_Company_Account();
            // value carries the sign for the main account's line. For example, a receipt of 100
            // gives the car +100 and the company -100, and any other trip of 100 gives the client
            // -100 and the company +100, so both lines always add up to 0.
            decimal value = receipt ? trp.TRP_AMOUNT : -trp.TRP_AMOUNT;
            DataTable lines = new DataTable();
            // The columns are untyped objects named as Debit_Add reads them. deb_identical is left
            // out, which works because Debit_Add reads it only for Constants.Debit_defs vouchers.
            foreach (string col in new[] { "deb_text", "deb_quantity", "deb_value", "deb_details", "deb_fac_id", "deb_image_id", "deb_item_id",
                "deb_bill_total", "deb_buy", "deb_curr_id", "deb_curr_factor", "deb_curr_date" })
                lines.Columns.Add(col, typeof(object));
            // Each line has quantity 1, an empty details text, no image or item, deb_bill_total
            // equal to the whole amount, deb_buy 0, and the trip's currency, price and date.
            foreach (object[] line in new[] { new object[] { acc_id, value }, new object[] { company, -value } })
                lines.Rows.Add(trp.TRP_NOTE ?? "", 1, line[1], "", line[0], DBNull.Value, DBNull.Value, trp.TRP_AMOUNT, 0, trp.CUR_ID, trp.CUR_PRICE, trp.TRP_DATE);
            // For Date, a trip on 1900-01-11 at noon gives 10.5, since TotalDays keeps the time of
            // day as a fraction. Tot stays the positive amount, so a receipt stores CashIn equal
            // to the amount and any other trip stores CashOut equal to minus the amount.
            return new Debit
            {
                No = trp.TRP_ID, Code = trp.TRP_ID, TypeId = receipt ? Constants.Debit : Constants.Credit,
                Date = (decimal)(trp.TRP_DATE - new DateTime(1900, 1, 1)).TotalDays, FromAccId = acc_id, ToAccId = company,
                Tot = trp.TRP_AMOUNT, Statement = trp.TRP_NOTE ?? "", Notes = "", HasDetails = true, DetailsTable = lines
            };
        }

         static void Trip_Parameters(SqlCommand cmd, TRIP trp)
        {
            cmd.Parameters.AddWithValue("@TRP_ID", trp.TRP_ID);
            cmd.Parameters.AddWithValue("@TRP_TYPE", trp.TRP_TYPE);
            cmd.Parameters.AddWithValue("@TRP_NUMBER", trp.TRP_NUMBER);
            cmd.Parameters.AddWithValue("@TRP_DATE", trp.TRP_DATE);
            cmd.Parameters.AddWithValue("@CUR_ID", trp.CUR_ID);
            cmd.Parameters.AddWithValue("@CUR_PRICE", trp.CUR_PRICE);
            // A null note is sent as DBNull.Value; the cast to object lets ?? combine a string
            // with DBNull.
            cmd.Parameters.AddWithValue("@TRP_NOTE", (object)trp.TRP_NOTE ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@TRP_AMOUNT", trp.TRP_AMOUNT);
            cmd.Parameters.AddWithValue("@TRP_AMOUNT_DRIVER", trp.TRP_AMOUNT_DRIVER);
            cmd.Parameters.AddWithValue("@TRP_AMOUNT_WINER", trp.TRP_AMOUNT_WINER);
            cmd.Parameters.AddWithValue("@ACC_ID_CAR", trp.ACC_ID_CAR);
            cmd.Parameters.AddWithValue("@ACC_ID_CLIENT", trp.ACC_ID_CLIENT);
            cmd.Parameters.AddWithValue("@ACC_ID_DRIVER", trp.ACC_ID_DRIVER);
            cmd.Parameters.AddWithValue("@ACC_ID_WINER", trp.ACC_ID_WINER);
            cmd.Parameters.AddWithValue("@BIL_NO", trp.BIL_NO);
        }

         /// <summary>
         /// Loads trip trp_id by a parameterised query; when no row matches, it returns the new
         /// TRIP untouched.
         /// </summary>
         public static TRIP Trip_Get(int trp_id)
        {
            DataTable dataM = new DataTable();
            TRIP m = new TRIP();
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM TRIP WHERE TRP_ID = @TRP_ID", cnn);
            da.SelectCommand.Parameters.AddWithValue("@TRP_ID", trp_id);
            try
            {
                cnn.Open();
                da.Fill(dataM);
            }
            finally { cnn.Close(); }
            if (dataM.Rows.Count == 0)
                return m;
            DataRow r = dataM.Rows[0];
            m.TRP_ID = Convert.ToInt32(r["TRP_ID"]);
            m.TRP_TYPE = Convert.ToInt32(r["TRP_TYPE"]);
            m.TRP_NUMBER = Convert.ToInt32(r["TRP_NUMBER"]);
            m.TRP_DATE = Convert.ToDateTime(r["TRP_DATE"]);
            m.CUR_ID = Convert.ToInt32(r["CUR_ID"]);
            m.CUR_PRICE = Convert.ToDecimal(r["CUR_PRICE"]);
            // Convert.ToString maps a null TRP_NOTE to an empty string, so a note saved as null
            // reads back as "". The other columns are converted without null checks, so a null in
            // any of them throws.
            m.TRP_NOTE = Convert.ToString(r["TRP_NOTE"]);
            m.TRP_AMOUNT = Convert.ToDecimal(r["TRP_AMOUNT"]);
            m.TRP_AMOUNT_DRIVER = Convert.ToDecimal(r["TRP_AMOUNT_DRIVER"]);
            m.TRP_AMOUNT_WINER = Convert.ToDecimal(r["TRP_AMOUNT_WINER"]);
            m.ACC_ID_CAR = Convert.ToInt32(r["ACC_ID_CAR"]);
            m.ACC_ID_CLIENT = Convert.ToInt32(r["ACC_ID_CLIENT"]);
            m.ACC_ID_DRIVER = Convert.ToInt32(r["ACC_ID_DRIVER"]);
            m.ACC_ID_WINER = Convert.ToInt32(r["ACC_ID_WINER"]);
            m.BIL_NO = Convert.ToInt32(r["BIL_NO"]);
            return m;
        }
    }
}
