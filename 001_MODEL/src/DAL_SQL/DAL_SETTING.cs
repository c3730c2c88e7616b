/*
 * Reads and writes the program's configuration in SQL Server: screen layout rows in setting_forms,
 * the system-wide settings in PASS, button permission rows in Application_Forms_Permissions, and
 * stored account balances recomputed from movement tables. Screen writes bind every column of a
 * SETTING_FORM by parameter name inside a transaction, and the two getters build the same object
 * from the first matching row, leaving form_id at 0 when none matches. Setting_General_Get fills a
 * fresh SETTING_GENERAL from PASS and publishes it to the shared current_settings, while
 * Setting_Update and the parameterless Setting_Resturant_Update write PASS back from the shared
 * current_settings and setting_resturant objects, so those objects must hold the intended values
 * first. The PASS writers and the permission writer work on DAL_GENERAL's shared main connection
 * and close it when done; the other methods open their own connections or go through DAL_GENERAL
 * helpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using System.Linq;
using DAL;
using static DAL.DAL_GENERAL;

namespace DAL_SQL
{
    /// <summary>
    /// Collection of static data-access methods with no instance state; all the state they touch
    /// lives in DAL_GENERAL (the connection string, the shared main connection, current_settings
    /// and setting_resturant), so callers never need an instance.
    /// </summary>
    public class DAL_SETTING
    {
        /// <summary>
        /// Empty public constructor; every member is static, so an instance gives access to nothing
        /// extra.
        /// </summary>
        public DAL_SETTING()
        {
        }

        /// <summary>
        /// تسجيل بيانات الشاشة في الجدول
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public static int Setting_Form_Add(SETTING_FORM set)
        {
            // Starts at 0 and ends as either the identity of the inserted row or -1 when the
            // insert was rolled back after a SqlException that is not rethrown.
            int new_form_id = 0;

            // The INSERT and the SELECT run as one batch in one command, so SCOPE_IDENTITY()
            // returns the identity produced by this INSERT in this scope. The column list and the
            // VALUES list must stay in matching order, but the parameters are bound by name, so
            // the order of the AddWithValue calls below does not matter. Casting to int in SQL is
            // what allows the result to be unboxed with (int) after ExecuteScalar.
            string sql = @"INSERT INTO setting_forms
                    (   form_kind   ,form_name  ,form_alies ,form_caption   ,form_little_caption    ,compinent_prefix   , form_icon_path    ,
                        form_caption_icon_path  ,form_caption_code_color    ,form_main_color    ,sidebar_top_caption_forecolor  ,sidebar_top_caption_backcolor  ,
                        sidebar_backcolor   , fld_1_visible     ,	fld_2_visible   ,	fld_3_visible	, fld_4_visible     ,	fld_5_visible   , fld_6_visible	    , 
                         fld_6_display	,fld_7_visible	,	fld_7_display	,	fld_8_visible	,	fld_8_display	,	fld_9_visible	,	fld_9_display	,	fld_10_visible	,	fld_10_display	,
                        fld_11_visible	,	fld_11_display	,	fld_12_visible	,	fld_12_display	,	fld_13_visible	,	fld_13_display	,	fld_14_visible	,	fld_14_display	, 
                        fld_15_visible	,	fld_15_display	,	fld_display_col_count	,	fld_display_font_size	,	fld_design	 ,
                        tab_name	,	col_product_id	,	col_product_name	,	col_item_picture	,	col_is_favorit	,	col_group_category_id	,	col_product_cotegory	,	col_product_unit	,	col_product_count	,	col_product_time	,	col_product_price	,	row_fields_count	,	col_widths	,	tab_caption	)  

        VALUES        (@form_kind,@form_name,@form_alies,@form_caption,@form_little_caption,@compinent_prefix,@form_icon_path,
                                 @form_caption_icon_path,@form_caption_code_color,@form_main_color,@sidebar_top_caption_forecolor,@sidebar_top_caption_backcolor,	
                                     @sidebar_backcolor ,@fld_1_visible,	@fld_2_visible,	@fld_3_visible,	@fld_4_visible,	@fld_5_visible,	@fld_6_visible,	
                                     @fld_6_display,	@fld_7_visible,	
                                     @fld_7_display,	@fld_8_visible	,	@fld_8_display,	@fld_9_visible	,	@fld_9_display	,	@fld_10_visible	,	@fld_10_display	,	
                                     @fld_11_visible	,	@fld_11_display	,	@fld_12_visible	,	@fld_12_display	,	@fld_13_visible	,	@fld_13_display	,	
                                     @fld_14_visible	,	@fld_14_display	,	@fld_15_visible	,	@fld_15_display	,	@fld_display_col_count	,	@fld_display_font_size	,
                                     @fld_design	,	@tab_name	,	@col_product_id	,	@col_product_name	,	@col_item_picture	,	@col_is_favorit	,	@col_group_category_id	,	
                                     @col_product_cotegory	,	@col_product_unit	,	@col_product_count	,	@col_product_time	,	@col_product_price	,	@row_fields_count	,	@col_widths	,	
                                     @tab_caption);
                    SELECT CAST(SCOPE_IDENTITY() AS int)";

            // The connection is created without a string and given one before Open; the using
            // block disposes it on every path, including when the catch rethrows.
            using (var conn = new SqlConnection())
            {
                // DAL_GENERAL.str_connection_string has to be set before the first call; an empty
                // or invalid string makes Open throw before any transaction exists.
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                // The command below is given this transaction; SqlClient refuses to execute a
                // command on a connection with a pending local transaction unless the command
                // carries it, and Commit and Rollback only cover statements run under it.
                SqlTransaction sqlTran = conn.BeginTransaction();

                try
                {
                    SqlCommand cmd = new SqlCommand(sql, conn, sqlTran);
                    // CommandType.Text lets the two-statement batch run exactly as written,
                    // including the trailing SELECT.
                    cmd.CommandType = CommandType.Text;

                    // AddWithValue infers each SQL type from the property's CLR type. A null
                    // reference is not turned into DBNull here, so SQL Server reports the
                    // parameter as not supplied and the resulting SqlException is rethrown after
                    // the rollback; every reference-typed property used in this insert must
                    // therefore be non-null before calling.
                    SqlParameter form_kind = cmd.Parameters
                        .AddWithValue("@form_kind", set.form_kind);

                    SqlParameter form_name = cmd.Parameters
                        .AddWithValue("@form_name", set.form_name);

                    SqlParameter form_alies = cmd.Parameters
                        .AddWithValue("@form_alies", set.form_alies);

                    SqlParameter form_caption = cmd.Parameters
                        .AddWithValue("@form_caption", set.form_caption);

                    SqlParameter form_little_caption = cmd.Parameters
                        .AddWithValue("@form_little_caption", set.form_little_caption);

                    SqlParameter compinent_prefix = cmd.Parameters
                        .AddWithValue("@compinent_prefix", set.compinent_prefix);

                    SqlParameter form_icon_path = cmd.Parameters
                        .AddWithValue("@form_icon_path", set.form_icon_path);


                    SqlParameter form_caption_icon_path = cmd.Parameters
                        .AddWithValue("@form_caption_icon_path", set.form_caption_icon_path);

                    SqlParameter form_caption_code_color = cmd.Parameters
                        .AddWithValue("@form_caption_code_color", set.form_caption_code_color);

                    cmd.Parameters
                        .AddWithValue("@form_main_color", set.form_main_color);

                    SqlParameter sidebar_top_caption_forecolor = cmd.Parameters
                        .AddWithValue("@sidebar_top_caption_forecolor", set.sidebar_top_caption_forecolor);

                    SqlParameter sidebar_top_caption_backcolor = cmd.Parameters
                        .AddWithValue("@sidebar_top_caption_backcolor", set.sidebar_top_caption_backcolor);




                    SqlParameter sidebar_backcolor = cmd.Parameters
                        .AddWithValue("@sidebar_backcolor", set.sidebar_backcolor);

                    // Fields 1 to 5 carry only a visible flag, while fields 6 to 15 each carry a
                    // visible flag and a display value, matching the paired columns in the INSERT
                    // and the pairs the getters read back.
                    SqlParameter fld_1_visible = cmd.Parameters
                        .AddWithValue("@fld_1_visible", set.fld_1_visible);

                    SqlParameter fld_2_visible = cmd.Parameters
                        .AddWithValue("@fld_2_visible", set.fld_2_visible);

                    SqlParameter fld_3_visible = cmd.Parameters
                        .AddWithValue("@fld_3_visible", set.fld_3_visible);

                    SqlParameter fld_4_visible = cmd.Parameters
                        .AddWithValue("@fld_4_visible", set.fld_4_visible);

                    SqlParameter fld_5_visible = cmd.Parameters
                        .AddWithValue("@fld_5_visible", set.fld_5_visible);



                    SqlParameter fld_6_visible = cmd.Parameters
                        .AddWithValue("@fld_6_visible", set.fld_6_visible);

                    cmd.Parameters
                        .AddWithValue("@fld_6_display", set.fld_6_display);


                    SqlParameter fld_7_visible = cmd.Parameters
                        .AddWithValue("@fld_7_visible", set.fld_7_visible);

                    SqlParameter fld_7_display = cmd.Parameters
                        .AddWithValue("@fld_7_display", set.fld_7_display);

                    SqlParameter fld_8_visible = cmd.Parameters
                        .AddWithValue("@fld_8_visible", set.fld_8_visible);

                    SqlParameter fld_8_display = cmd.Parameters
                        .AddWithValue("@fld_8_display", set.fld_8_display);

                    SqlParameter fld_9_visible = cmd.Parameters
                        .AddWithValue("@fld_9_visible", set.fld_9_visible);




                    SqlParameter fld_9_display = cmd.Parameters
                        .AddWithValue("@fld_9_display", set.fld_9_display);



                    SqlParameter fld_10_visible = cmd.Parameters
                        .AddWithValue("@fld_10_visible", set.fld_10_visible);

                    SqlParameter fld_10_display = cmd.Parameters
                        .AddWithValue("@fld_10_display", set.fld_10_display);


                    SqlParameter fld_11_visible = cmd.Parameters
                        .AddWithValue("@fld_11_visible", set.fld_11_visible);

                    SqlParameter fld_11_display = cmd.Parameters
                        .AddWithValue("@fld_11_display", set.fld_11_display);

                    SqlParameter fld_12_visible = cmd.Parameters
                        .AddWithValue("@fld_12_visible", set.fld_12_visible);

                    SqlParameter fld_12_display = cmd.Parameters
                        .AddWithValue("@fld_12_display", set.fld_12_display);

                    SqlParameter fld_13_visible = cmd.Parameters
                        .AddWithValue("@fld_13_visible", set.fld_13_visible);

                    SqlParameter fld_13_display = cmd.Parameters
                      .AddWithValue("@fld_13_display", set.fld_13_display);



                    SqlParameter fld_14_visible = cmd.Parameters
                        .AddWithValue("@fld_14_visible", set.fld_14_visible);

                    SqlParameter fld_14_display = cmd.Parameters
                        .AddWithValue("@fld_14_display", set.fld_14_display);


                    SqlParameter fld_15_visible = cmd.Parameters
                        .AddWithValue("@fld_15_visible", set.fld_15_visible);

                    SqlParameter fld_15_display = cmd.Parameters
                        .AddWithValue("@fld_15_display", set.fld_15_display);

                    SqlParameter fld_display_col_count = cmd.Parameters
                        .AddWithValue("@fld_display_col_count", set.fld_display_col_count);

                    SqlParameter fld_display_font_size = cmd.Parameters
                             .AddWithValue("@fld_display_font_size", set.fld_display_font_size);

                    cmd.Parameters
                        .AddWithValue("@fld_design", set.fld_design);





                    // tab_name and the col_* values are stored as given; the getters read every
                    // col_* value back as a string and row_fields_count as an int.
                    SqlParameter tab_name = cmd.Parameters
                        .AddWithValue("@tab_name", set.tab_name);


                    cmd.Parameters
                       .AddWithValue("@col_product_id", set.col_product_id);


                    SqlParameter col_product_name = cmd.Parameters
                         .AddWithValue("@col_product_name", set.col_product_name);

                    SqlParameter col_item_picture = cmd.Parameters
                        .AddWithValue("@col_item_picture", set.col_item_picture);

                    SqlParameter col_is_favorit = cmd.Parameters
                        .AddWithValue("@col_is_favorit", set.col_is_favorit);



                    SqlParameter col_group_category_id = cmd.Parameters
                        .AddWithValue("@col_group_category_id", set.col_group_category_id);



                    SqlParameter col_product_cotegory = cmd.Parameters
                        .AddWithValue("@col_product_cotegory", set.col_product_cotegory);



                    SqlParameter col_product_unit = cmd.Parameters
                        .AddWithValue("@col_product_unit", set.col_product_unit);


                    SqlParameter col_product_count = cmd.Parameters
                        .AddWithValue("@col_product_count", set.col_product_count);


                    SqlParameter col_product_time = cmd.Parameters
                        .AddWithValue("@col_product_time", set.col_product_time);




                    SqlParameter col_product_price = cmd.Parameters
                        .AddWithValue("@col_product_price", set.col_product_price);



                    SqlParameter row_fields_count = cmd.Parameters
                        .AddWithValue("@row_fields_count", set.row_fields_count);


                    SqlParameter col_widths = cmd.Parameters
                        .AddWithValue("@col_widths", set.col_widths);


                    cmd.Parameters.AddWithValue("@tab_caption", set.tab_caption);



                    // ExecuteScalar returns the first column of the first row the batch produces,
                    // which is the SELECT of the new identity. Without the SQL CAST the value
                    // would arrive as a decimal and this (int) unboxing would throw.
                    new_form_id =(int) cmd.ExecuteScalar();

                    // Commit happens only after the id has been read; if ExecuteScalar throws,
                    // control goes to the catch and the insert is undone.
                    sqlTran.Commit();
                }

                catch (SqlException ex)
                {
                    // The rollback removes the inserted row, so nothing is left in setting_forms
                    // when -1 is returned.
                    sqlTran.Rollback();
                    new_form_id = -1;

                    // Only a SqlException whose Number is -2, which SqlClient uses for a command
                    // timeout, is absorbed and reported as -1; every other SqlException is
                    // rethrown after the rollback. Exceptions of other types are not caught here
                    // and pass through finally.
                    if (ex.Number != -2) throw ex;
                }

                finally
                {
                    // Runs on every path, including the rethrow, so the connection is released
                    // even before the using block disposes it.
                    conn.Close();
            
                }

            }

            // A timed-out insert shows up as -1; every other failure reaches the caller as an
            // exception rather than as a return value.
            return new_form_id;
        }
      
        /// <summary>
        /// تحديث بيانات الشاشة في الجدول
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public static bool Setting_Form_Update(SETTING_FORM set)
        {
            // Overwrites every listed column of the row whose form_id equals set.form_id, so the
            // object should be fully loaded before changing it; any property left at its default
            // replaces what was stored. Columns the getters read but this SET list omits, such as
            // group_fld_visible, bar_width, bar_height, fld_bar_design, invoice_sample_photo and
            // printers_table, are left unchanged.
            var sql = @"UPDATE   setting_forms
                            SET   form_kind= @form_kind                           
                                  ,form_name=@form_name
                                  ,form_alies=@form_alies
                                  ,form_caption=@form_caption
                                  ,form_little_caption=@form_little_caption
                                  ,compinent_prefix=@compinent_prefix
                                  ,form_icon_path=@form_icon_path   
                                  ,form_caption_icon_path=@form_caption_icon_path   
                                  ,form_caption_code_color=@form_caption_code_color   
                                  ,form_main_color=@form_main_color   
                                  ,sidebar_top_caption_forecolor=@sidebar_top_caption_forecolor   
                                  ,sidebar_top_caption_backcolor=@sidebar_top_caption_backcolor   
                                  ,sidebar_backcolor=@sidebar_backcolor

                                  ,fld_1_visible=@fld_1_visible
                                  ,fld_2_visible=@fld_2_visible
                                  ,fld_3_visible=@fld_3_visible
                                  ,fld_4_visible=@fld_4_visible
                                  ,fld_5_visible=@fld_5_visible
                                  ,fld_6_visible=@fld_6_visible

                                  ,fld_6_display=@fld_6_display
                                   ,fld_7_visible=@fld_7_visible
                                  ,fld_7_display=@fld_7_display
                                  ,fld_8_visible=@fld_8_visible
                                  ,fld_8_display=@fld_8_display
                                  ,fld_9_visible=@fld_9_visible
                                  ,fld_9_display=@fld_9_display
                                   ,fld_10_visible=@fld_10_visible
                                  ,fld_10_display=@fld_10_display
                               
                                  ,fld_11_visible=@fld_11_visible
                                  ,fld_11_display=@fld_11_display
                                  ,fld_12_visible=@fld_12_visible
                                  ,fld_12_display=@fld_12_display
                                  ,fld_13_visible=@fld_13_visible
                                  ,fld_13_display=@fld_13_display
                                   ,fld_14_visible=@fld_14_visible
                                  ,fld_14_display=@fld_14_display
                                  ,fld_15_visible=@fld_15_visible
                                  ,fld_15_display=@fld_15_display

                                  ,fld_display_col_count=@fld_display_col_count
                                  ,fld_display_font_size=@fld_display_font_size
                                  ,fld_design=@fld_design
                               
                                  ,tab_name=@tab_name
                                  ,col_product_id=@col_product_id
                                  ,col_product_name=@col_product_name
                                   ,col_item_picture=@col_item_picture
                                  ,col_is_favorit=@col_is_favorit
                                  ,col_group_category_id=@col_group_category_id
                                  ,col_product_cotegory=@col_product_cotegory
                                  ,col_product_unit=@col_product_unit
                                  ,col_product_count=@col_product_count
                                  ,col_product_time=@col_product_time
                                  ,col_product_price=@col_product_price
                                   ,row_fields_count=@row_fields_count
                                  ,col_widths=@col_widths

                                  ,tab_caption=@tab_caption
                            WHERE  form_id =@form_id";

            // Stays false unless the commit completes; a timeout leaves it false, and other SQL
            // errors are rethrown instead of returned.
            bool success = false;

            using (var conn = new SqlConnection())
            {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                // The single UPDATE runs under a transaction so that the error path can roll it
                // back explicitly before returning or rethrowing.
                SqlTransaction sqlTran = conn.BeginTransaction();

                try
                {
                    SqlCommand cmd = new SqlCommand(sql, conn, sqlTran);
                    cmd.CommandType = CommandType.Text;


                    SqlParameter form_kind = cmd.Parameters
                        .AddWithValue("@form_kind", set.form_kind);

                    SqlParameter form_name = cmd.Parameters
                        .AddWithValue("@form_name", set.form_name);

                    cmd.Parameters
                        .AddWithValue("@form_alies", set.form_alies);

                    SqlParameter form_caption = cmd.Parameters
                        .AddWithValue("@form_caption", set.form_caption);

                    cmd.Parameters
                        .AddWithValue("@form_little_caption", set.form_little_caption);

                    SqlParameter compinent_prefix = cmd.Parameters
                        .AddWithValue("@compinent_prefix", set.compinent_prefix);



                    SqlParameter form_icon_path = cmd.Parameters
                        .AddWithValue("@form_icon_path", set.form_icon_path);


                    SqlParameter form_caption_icon_path = cmd.Parameters
                        .AddWithValue("@form_caption_icon_path", set.form_caption_icon_path);


                    SqlParameter form_caption_code_color = cmd.Parameters
                        .AddWithValue("@form_caption_code_color", set.form_caption_code_color);


                    SqlParameter form_main_color = cmd.Parameters
                        .AddWithValue("@form_main_color", set.form_main_color);


                    SqlParameter sidebar_top_caption_forecolor = cmd.Parameters
                        .AddWithValue("@sidebar_top_caption_forecolor", set.sidebar_top_caption_forecolor);

                    SqlParameter sidebar_top_caption_backcolor = cmd.Parameters
                        .AddWithValue("@sidebar_top_caption_backcolor", set.sidebar_top_caption_backcolor);


                    SqlParameter sidebar_backcolor = cmd.Parameters
                        .AddWithValue("@sidebar_backcolor", set.sidebar_backcolor);


                    SqlParameter fld_1_visible = cmd.Parameters
                        .AddWithValue("@fld_1_visible", set.fld_1_visible);

                    SqlParameter fld_2_visible = cmd.Parameters
                        .AddWithValue("@fld_2_visible", set.fld_2_visible);

                    SqlParameter fld_3_visible = cmd.Parameters
                        .AddWithValue("@fld_3_visible", set.fld_3_visible);

                    SqlParameter fld_4_visible = cmd.Parameters
                        .AddWithValue("@fld_4_visible", set.fld_4_visible);

                    SqlParameter fld_5_visible = cmd.Parameters
                        .AddWithValue("@fld_5_visible", set.fld_5_visible);

                    SqlParameter fld_6_visible = cmd.Parameters
                        .AddWithValue("@fld_6_visible", set.fld_6_visible);

                    cmd.Parameters
                        .AddWithValue("@fld_6_display", set.fld_6_display);



                    SqlParameter fld_7_visible = cmd.Parameters
                        .AddWithValue("@fld_7_visible", set.fld_7_visible);

                    SqlParameter fld_7_display = cmd.Parameters
                        .AddWithValue("@fld_7_display", set.fld_7_display);

                    SqlParameter fld_8_visible = cmd.Parameters
                        .AddWithValue("@fld_8_visible", set.fld_8_visible);

                    SqlParameter fld_8_display = cmd.Parameters
                        .AddWithValue("@fld_8_display", set.fld_8_display);

                    SqlParameter fld_9_visible = cmd.Parameters
                        .AddWithValue("@fld_9_visible", set.fld_9_visible);


                    SqlParameter fld_9_display = cmd.Parameters
                        .AddWithValue("@fld_9_display", set.fld_9_display);


                    SqlParameter fld_10_visible = cmd.Parameters
                        .AddWithValue("@fld_10_visible", set.fld_10_visible);
                    SqlParameter fld_10_display = cmd.Parameters
                        .AddWithValue("@fld_10_display", set.fld_10_display);


                    SqlParameter fld_11_visible = cmd.Parameters
                        .AddWithValue("@fld_11_visible", set.fld_11_visible);

                    SqlParameter fld_11_display = cmd.Parameters
                        .AddWithValue("@fld_11_display", set.fld_11_display);

                    SqlParameter fld_12_visible = cmd.Parameters
                        .AddWithValue("@fld_12_visible", set.fld_12_visible);

                    SqlParameter fld_12_display = cmd.Parameters
                        .AddWithValue("@fld_12_display", set.fld_12_display);

                    SqlParameter fld_13_visible = cmd.Parameters
                        .AddWithValue("@fld_13_visible", set.fld_13_visible);

                    SqlParameter fld_13_display = cmd.Parameters
                       .AddWithValue("@fld_13_display", set.fld_13_display);


                    SqlParameter fld_14_visible = cmd.Parameters
                        .AddWithValue("@fld_14_visible", set.fld_14_visible);

                    SqlParameter fld_14_display = cmd.Parameters
                        .AddWithValue("@fld_14_display", set.fld_14_display);



                    SqlParameter fld_15_visible = cmd.Parameters
                        .AddWithValue("@fld_15_visible", set.fld_15_visible);

                    SqlParameter fld_15_display = cmd.Parameters
                        .AddWithValue("@fld_15_display", set.fld_15_display);


                    SqlParameter fld_display_col_count = cmd.Parameters
                        .AddWithValue("@fld_display_col_count", set.fld_display_col_count);
                    SqlParameter fld_display_font_size = cmd.Parameters
                           .AddWithValue("@fld_display_font_size", set.fld_display_font_size);

                    cmd.Parameters.AddWithValue("@fld_design", set.fld_design);


                    SqlParameter tab_name = cmd.Parameters
                        .AddWithValue("@tab_name", set.tab_name);


                    SqlParameter col_product_id = cmd.Parameters
                        .AddWithValue("@col_product_id", set.col_product_id);


                    SqlParameter col_product_name = cmd.Parameters
                        .AddWithValue("@col_product_name", set.col_product_name);


                    SqlParameter col_item_picture = cmd.Parameters
                        .AddWithValue("@col_item_picture", set.col_item_picture);

                    SqlParameter col_is_favorit = cmd.Parameters
                        .AddWithValue("@col_is_favorit", set.col_is_favorit);



                    SqlParameter col_group_category_id = cmd.Parameters
                        .AddWithValue("@col_group_category_id", set.col_group_category_id);



                    SqlParameter col_product_cotegory = cmd.Parameters
                        .AddWithValue("@col_product_cotegory", set.col_product_cotegory);

                    cmd.Parameters
                        .AddWithValue("@col_product_unit", set.col_product_unit);


                    SqlParameter col_product_count = cmd.Parameters
                        .AddWithValue("@col_product_count", set.col_product_count);


                    SqlParameter col_product_time = cmd.Parameters
                        .AddWithValue("@col_product_time", set.col_product_time);




                    SqlParameter col_product_price = cmd.Parameters
                        .AddWithValue("@col_product_price", set.col_product_price);




                    SqlParameter row_fields_count = cmd.Parameters
                        .AddWithValue("@row_fields_count", set.row_fields_count);


                    SqlParameter col_widths = cmd.Parameters
                        .AddWithValue("@col_widths", set.col_widths);




                    SqlParameter tab_caption = cmd.Parameters
                        .AddWithValue("@tab_caption", set.tab_caption);


                    // form_id is the only value used in the WHERE clause; all other parameters
                    // feed the SET list.
                    SqlParameter form_id = cmd.Parameters
                        .AddWithValue("@form_id", set.form_id);




                    // The affected-row count is discarded: an id that matches no row still commits
                    // and returns true, so true means the statement ran, not that a row changed.
                    cmd.ExecuteNonQuery();

                    sqlTran.Commit();
                    // Set only after Commit returns, so a failure inside Commit leaves it false.
                    success = true;
                }
                catch (SqlException ex)
                {
                    sqlTran.Rollback();
                    success = false;
                    // As in Setting_Form_Add, a timeout (Number -2) becomes a false return and
                    // every other SqlException is rethrown after the rollback.
                    if (ex.Number != -2) throw ex;

                }
                finally
                {
                    conn.Close();

                }

            }

            return success;
        }


        /// <summary>
        /// تحديث حالة الظهور لعنصر معين في احدى الشاشات
        /// </summary>
        /// <param name="fld_visible"></param>
        /// <param name="fld_display"></param>
        /// <param name="form_name"></param>
        /// <returns></returns>
        public static bool Setting_Form_Update(string fld_visible,string fld_display, string form_name)
        {
            // Updates every row whose lowercased form_name equals the parameter. The parameter
            // itself is not lowercased here, so the caller must pass lower case: 'sales' matches a
            // row stored as 'Sales', while 'Sales' matches nothing. Several rows sharing a name
            // are all updated.
            var sql = @"UPDATE   setting_forms
                            SET   [fld_visible]= @fld_visible                           
                                 , [fld_display] = @fld_display
                          WHERE  lower(form_name) =@form_name";

            // This overload opens a fresh connection per call and binds its three values before
            // opening it, so parameter setup never touches the server.
            bool success = false;

            using (var conn = new SqlConnection())
            {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                // No transaction is used; a single UPDATE statement is atomic on its own.
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;

                SqlParameter @fld_visible1 = cmd.Parameters
                                                .AddWithValue("@fld_visible", fld_visible);

                SqlParameter @fld_display1 = cmd.Parameters
                                                .AddWithValue("@fld_display", fld_display);

                SqlParameter f_n = cmd.Parameters
                                        .AddWithValue("@form_name",form_name);
                // Any exception, including a failed Open or an SQL error, is swallowed and
                // reported as false, so the caller gets no detail about the cause.
                try
                {


                    conn.Open();

                    // The row count is not checked, so true means only that the statement
                    // executed, even when no form name matched.
                    int row_count = (int)cmd.ExecuteNonQuery();
                    success = true;

                }
                catch (Exception)
                {

                    // false is the only signal of failure from this overload; nothing is rethrown.
                    success = false;
                }
                finally
                {
                    conn.Close();

                }

            }

            return success;
        }


        /// <summary>
        /// جلب بيانات الشاشة المضبوطة 
        /// </summary>
        /// <param name="form_kind"></param>
        /// <returns></returns>
        public static SETTING_FORM Setting_Form_Get(string form_kind)
        {
            // form_id 0 is the not-found marker: if no row matches, the caller receives this
            // otherwise default object with form_id still 0.
            SETTING_FORM set = new SETTING_FORM();
            set.form_id = 0;


            // The kind is trimmed, lowercased and has each single quote doubled before it is
            // placed inside the quoted literal, and the column is lowercased too, so the match
            // ignores case and surrounding spaces. For example " Cash's " becomes cash''s, which
            // SQL reads as cash's. A null form_kind throws at Trim before any query runs.
            DataTable dt_forms = DAL_GENERAL.select(
                              @" SELECT [form_id]
                                      ,[form_kind]
                                      ,[form_name]
                                      ,[form_alies]
                                      ,[form_caption]
                                      ,[form_little_caption]
                                      ,[compinent_prefix]
                                      ,[form_icon_path]
                                      ,[form_caption_icon_path]
                                      ,[form_caption_code_color]
                                      ,[form_main_color]
                                      ,[sidebar_top_caption_forecolor]
                                      ,[sidebar_top_caption_backcolor]
                                      ,[sidebar_backcolor]

                                      ,[fld_1_visible]
                                      ,[fld_2_visible]
                                      ,[fld_3_visible]
                                      ,[fld_4_visible]
                                      ,[fld_5_visible]
                                      ,[fld_6_visible]

                                      ,[fld_6_display]

                                      ,[fld_7_visible]
                                      ,[fld_7_display]

                                      ,[fld_8_visible]
                                      ,[fld_8_display]

                                      ,[fld_9_visible]
                                      ,[fld_9_display]


                                      ,[fld_10_visible]
                                      ,[fld_10_display]

                                      ,[fld_11_visible]
                                      ,[fld_11_display]

                                      ,[fld_12_visible]
                                      ,[fld_12_display]

                                      ,[fld_13_visible]
                                      ,[fld_13_display]

                                      ,[fld_14_visible]
                                      ,[fld_14_display]

                                      ,[fld_15_visible]
                                      ,[fld_15_display]

                                      ,[fld_display_col_count]
                                      ,[fld_display_columns_label]
                                      ,[fld_display_font_size]
                                      ,[fld_design],[group_fld_visible]

                                      ,[tab_name]
                                      ,[col_product_id]
                                      ,[col_product_name]
                                      ,[col_item_picture]
                                      ,[col_is_favorit]
                                      ,[col_group_category_id]
                                      ,[col_product_cotegory]
                                      ,[col_product_unit]
                                      ,[col_product_count]
                                      ,[col_product_time]
                                      ,[col_product_price]
                                      ,[row_fields_count]
                                      ,[col_widths]

                                      ,[tab_caption]
                                , fld_bar_design
                                , invoice_sample_photo
                                , printers_table
                                , bar_height
                                , bar_width

                                  FROM [setting_forms] " +
                             " where lower([form_kind]) = '" + form_kind.Trim().ToLower().Replace("'", "''") + "'");

            // Only the first returned row is used; with no ORDER BY, which row comes first when
            // several share a kind is up to the server.
            if (dt_forms.Rows.Count > 0)
            {
                DataRow row = dt_forms.Rows[0];

                // Each value goes through ToString first; DBNull.ToString() returns an empty
                // string, so NULL columns reach the To_* helpers as "".
                set.form_id = DAL_GENERAL.To_Int(row["form_id"].ToString());

                set.form_name = DAL_GENERAL.To_String(row["form_name"].ToString());

                // form_alies is assigned only when the column is not NULL; otherwise the property
                // keeps whatever value a new SETTING_FORM gives it.
                if (row["form_alies"] != System.DBNull.Value)
                    set.form_alies = DAL_GENERAL.To_String(row["form_alies"].ToString());

                set.form_kind = DAL_GENERAL.To_String(row["form_kind"].ToString());

                set.form_caption = DAL_GENERAL.To_String(row["form_caption"].ToString());

                set.form_little_caption = DAL_GENERAL.To_String(row["form_little_caption"].ToString());

                set.compinent_prefix = DAL_GENERAL.To_String(row["compinent_prefix"].ToString());

                set.form_icon_path = DAL_GENERAL.To_String(row["form_icon_path"].ToString());

                set.form_caption_icon_path = DAL_GENERAL.To_String(row["form_caption_icon_path"].ToString());

                set.form_caption_code_color = DAL_GENERAL.To_String(row["form_caption_code_color"].ToString());

                set.form_main_color = DAL_GENERAL.To_String(row["form_main_color"].ToString());



                set.sidebar_top_caption_forecolor = DAL_GENERAL.To_String(row["sidebar_top_caption_forecolor"].ToString());

                set.sidebar_top_caption_backcolor = DAL_GENERAL.To_String(row["sidebar_top_caption_backcolor"].ToString());

                set.sidebar_backcolor = DAL_GENERAL.To_String(row["sidebar_backcolor"].ToString());



                // Visible flags are converted from their text form with To_BOOL; fields 1 to 5
                // have only this flag, fields 6 to 15 also a display string.
                set.fld_1_visible = DAL_GENERAL.To_BOOL(row["fld_1_visible"].ToString());

                set.fld_2_visible = DAL_GENERAL.To_BOOL(row["fld_2_visible"].ToString());

                set.fld_3_visible = DAL_GENERAL.To_BOOL(row["fld_3_visible"].ToString());

                set.fld_4_visible = DAL_GENERAL.To_BOOL(row["fld_4_visible"].ToString());

                set.fld_5_visible = DAL_GENERAL.To_BOOL(row["fld_5_visible"].ToString());

                set.fld_6_visible = DAL_GENERAL.To_BOOL(row["fld_6_visible"].ToString());

                set.fld_6_display = DAL_GENERAL.To_String(row["fld_6_display"].ToString());

                set.fld_7_visible = DAL_GENERAL.To_BOOL(row["fld_7_visible"].ToString());

                set.fld_7_display = DAL_GENERAL.To_String(row["fld_7_display"].ToString());

                set.fld_8_visible = DAL_GENERAL.To_BOOL(row["fld_8_visible"].ToString());

                set.fld_8_display = DAL_GENERAL.To_String(row["fld_8_display"].ToString());

                set.fld_9_visible = DAL_GENERAL.To_BOOL(row["fld_9_visible"].ToString());

                set.fld_9_display = DAL_GENERAL.To_String(row["fld_9_display"].ToString());

                set.fld_10_visible = DAL_GENERAL.To_BOOL(row["fld_10_visible"].ToString());

                set.fld_10_display = DAL_GENERAL.To_String(row["fld_10_display"].ToString());


                set.fld_11_visible = DAL_GENERAL.To_BOOL(row["fld_11_visible"].ToString());

                set.fld_11_display = DAL_GENERAL.To_String(row["fld_11_display"].ToString());

                set.fld_12_visible = DAL_GENERAL.To_BOOL(row["fld_12_visible"].ToString());

                set.fld_12_display = DAL_GENERAL.To_String(row["fld_12_display"].ToString());

                set.fld_13_visible = DAL_GENERAL.To_BOOL(row["fld_13_visible"].ToString());

                set.fld_13_display = DAL_GENERAL.To_String(row["fld_13_display"].ToString());

                set.fld_14_visible = DAL_GENERAL.To_BOOL(row["fld_14_visible"].ToString());

                set.fld_14_display = DAL_GENERAL.To_String(row["fld_14_display"].ToString());

                set.fld_15_visible = DAL_GENERAL.To_BOOL(row["fld_15_visible"].ToString());

                set.fld_15_display = DAL_GENERAL.To_String(row["fld_15_display"].ToString());

                // Column count, font size and, further down, row_fields_count are converted to
                // int; fld_design and col_widths stay single strings.
                set.fld_display_col_count = DAL_GENERAL.To_Int(row["fld_display_col_count"].ToString());

                set.fld_display_font_size = DAL_GENERAL.To_Int(row["fld_display_font_size"].ToString());

                set.fld_design = DAL_GENERAL.To_String(row["fld_design"].ToString());

                set.group_fld_visible = DAL_GENERAL.To_BOOL(row["group_fld_visible"].ToString());

                
                    // bar_width and bar_height are tested for DBNull explicitly and default to 0
                    // when the column is NULL.
                    if (row["bar_width"] == System.DBNull.Value)
                    set.bar_width = 0;
                else
                    set.bar_width = DAL_GENERAL.To_Int(row["bar_width"].ToString());

                   if (row["bar_height"] == System.DBNull.Value)
                    set.bar_height = 0;
                else
                    set.bar_height = DAL_GENERAL.To_Int(row["bar_height"].ToString());


                set.tab_name = DAL_GENERAL.To_String(row["tab_name"].ToString());

                set.col_product_id = DAL_GENERAL.To_String(row["col_product_id"].ToString());

                set.col_product_name = DAL_GENERAL.To_String(row["col_product_name"].ToString());

                set.col_item_picture = DAL_GENERAL.To_String(row["col_item_picture"].ToString());

                set.col_is_favorit = DAL_GENERAL.To_String(row["col_is_favorit"].ToString());

                set.col_group_category_id = DAL_GENERAL.To_String(row["col_group_category_id"].ToString());

                set.col_product_cotegory = DAL_GENERAL.To_String(row["col_product_cotegory"].ToString());

                set.col_product_unit = DAL_GENERAL.To_String(row["col_product_unit"].ToString());

                set.col_product_count = DAL_GENERAL.To_String(row["col_product_count"].ToString());

                set.col_product_time = DAL_GENERAL.To_String(row["col_product_time"].ToString());

                set.col_product_price = DAL_GENERAL.To_String(row["col_product_price"].ToString());

                set.row_fields_count = DAL_GENERAL.To_Int(row["row_fields_count"].ToString());

                set.col_widths = DAL_GENERAL.To_String(row["col_widths"].ToString());

                set.tab_caption = DAL_GENERAL.To_String(row["tab_caption"].ToString());

                set.printers_table = DAL_GENERAL.To_String(row["printers_table"].ToString());




            }
            // The same object is returned whether or not a row was found; callers tell the cases
            // apart by form_id.
            return set;
        }

        /// <summary>
        /// Same mapping as the string overload but keyed by form_id; the int is appended to the SQL
        /// as its decimal text, so 42 gives WHERE [form_id] =42. Unlike the string overload, this
        /// one also copies fld_bar_design and invoice_sample_photo into the result.
        /// </summary>
        public static SETTING_FORM Setting_Form_Get(int form_id)
        {
            SETTING_FORM set = new SETTING_FORM();
            // 0 again marks "no row": passing 0 or an id that does not exist yields an object with
            // form_id 0.
            set.form_id = 0;


            DataTable dt_forms = DAL_GENERAL.select(
                              @" SELECT [form_id]
                                      ,[form_kind]
                                      ,[form_name]
                                      ,[form_alies]
                                      ,[form_caption]
                                      ,[form_little_caption]
                                      ,[compinent_prefix]
                                      ,[form_icon_path]
                                      ,[form_caption_icon_path]
                                      ,[form_caption_code_color]
                                      ,[form_main_color]
                                      ,[sidebar_top_caption_forecolor]
                                      ,[sidebar_top_caption_backcolor]
                                      ,[sidebar_backcolor]

                                      ,[fld_1_visible]
                                      ,[fld_2_visible]
                                      ,[fld_3_visible]
                                      ,[fld_4_visible]
                                      ,[fld_5_visible]
                                      ,[fld_6_visible]

                                      ,[fld_6_display]

                                      ,[fld_7_visible]
                                      ,[fld_7_display]

                                      ,[fld_8_visible]
                                      ,[fld_8_display]

                                      ,[fld_9_visible]
                                      ,[fld_9_display]


                                       ,[fld_10_visible]
                                      ,[fld_10_display]

                                      ,[fld_11_visible]
                                      ,[fld_11_display]

                                      ,[fld_12_visible]
                                      ,[fld_12_display]

                                      ,[fld_13_visible]
                                      ,[fld_13_display]

                                      ,[fld_14_visible]
                                      ,[fld_14_display]

                                      ,[fld_15_visible]
                                      ,[fld_15_display]

                                      ,[fld_display_col_count]
                                      ,[fld_display_columns_label]
                                    , [fld_display_font_size]
                                      ,[fld_design]

                                      ,[group_fld_visible]


                                      ,[tab_name]
                                      ,[col_product_id]
                                      ,[col_product_name]
                                      ,[col_item_picture]
                                      ,[col_is_favorit]
                                      ,[col_group_category_id]
                                      ,[col_product_cotegory]
                                      ,[col_product_unit]
                                      ,[col_product_count]
                                      ,[col_product_time]
                                      ,[col_product_price]
                                      ,[row_fields_count]
                                      ,[col_widths]

                                ,[fld_bar_design]
                                ,[invoice_sample_photo]
                                ,[printers_table]

                                , bar_height
                                , bar_width


                                      ,[tab_caption]

                                  FROM [setting_forms] " +
                             "   WHERE  [form_id] =" + form_id);

            // Only the first row returned is mapped into the object.
            if (dt_forms.Rows.Count > 0)
            {
                DataRow row = dt_forms.Rows[0];

                set.form_id = DAL_GENERAL.To_Int(row["form_id"].ToString());

                set.form_name = DAL_GENERAL.To_String(row["form_name"].ToString());

                if (row["form_alies"] != System.DBNull.Value)
                    set.form_alies = DAL_GENERAL.To_String(row["form_alies"].ToString());

                set.form_kind = DAL_GENERAL.To_String(row["form_kind"].ToString());

                set.form_caption = DAL_GENERAL.To_String(row["form_caption"].ToString());

                set.form_little_caption = DAL_GENERAL.To_String(row["form_little_caption"].ToString());

                set.compinent_prefix = DAL_GENERAL.To_String(row["compinent_prefix"].ToString());

                set.form_icon_path = DAL_GENERAL.To_String(row["form_icon_path"].ToString());

                set.form_caption_icon_path = DAL_GENERAL.To_String(row["form_caption_icon_path"].ToString());

                set.form_caption_code_color = DAL_GENERAL.To_String(row["form_caption_code_color"].ToString());

                set.form_main_color = DAL_GENERAL.To_String(row["form_main_color"].ToString());



                set.sidebar_top_caption_forecolor = DAL_GENERAL.To_String(row["sidebar_top_caption_forecolor"].ToString());

                set.sidebar_top_caption_backcolor = DAL_GENERAL.To_String(row["sidebar_top_caption_backcolor"].ToString());

                set.sidebar_backcolor = DAL_GENERAL.To_String(row["sidebar_backcolor"].ToString());



                set.fld_1_visible = DAL_GENERAL.To_BOOL(row["fld_1_visible"].ToString());

                set.fld_2_visible = DAL_GENERAL.To_BOOL(row["fld_2_visible"].ToString());

                set.fld_3_visible = DAL_GENERAL.To_BOOL(row["fld_3_visible"].ToString());

                set.fld_4_visible = DAL_GENERAL.To_BOOL(row["fld_4_visible"].ToString());

                set.fld_5_visible = DAL_GENERAL.To_BOOL(row["fld_5_visible"].ToString());

                set.fld_6_visible = DAL_GENERAL.To_BOOL(row["fld_6_visible"].ToString());

                set.fld_6_display = DAL_GENERAL.To_String(row["fld_6_display"].ToString());

                set.fld_7_visible = DAL_GENERAL.To_BOOL(row["fld_7_visible"].ToString());

                set.fld_7_display = DAL_GENERAL.To_String(row["fld_7_display"].ToString());

                set.fld_8_visible = DAL_GENERAL.To_BOOL(row["fld_8_visible"].ToString());

                set.fld_8_display = DAL_GENERAL.To_String(row["fld_8_display"].ToString());

                set.fld_9_visible = DAL_GENERAL.To_BOOL(row["fld_9_visible"].ToString());

                set.fld_9_display = DAL_GENERAL.To_String(row["fld_9_display"].ToString());

                set.fld_10_visible = DAL_GENERAL.To_BOOL(row["fld_10_visible"].ToString());

                set.fld_10_display = DAL_GENERAL.To_String(row["fld_10_display"].ToString());


                set.fld_11_visible = DAL_GENERAL.To_BOOL(row["fld_11_visible"].ToString());

                set.fld_11_display = DAL_GENERAL.To_String(row["fld_11_display"].ToString());

                set.fld_12_visible = DAL_GENERAL.To_BOOL(row["fld_12_visible"].ToString());

                set.fld_12_display = DAL_GENERAL.To_String(row["fld_12_display"].ToString());

                set.fld_13_visible = DAL_GENERAL.To_BOOL(row["fld_13_visible"].ToString());

                set.fld_13_display = DAL_GENERAL.To_String(row["fld_13_display"].ToString());

                set.fld_14_visible = DAL_GENERAL.To_BOOL(row["fld_14_visible"].ToString());

                set.fld_14_display = DAL_GENERAL.To_String(row["fld_14_display"].ToString());

                set.fld_15_visible = DAL_GENERAL.To_BOOL(row["fld_15_visible"].ToString());

                set.fld_15_display = DAL_GENERAL.To_String(row["fld_15_display"].ToString());

                set.fld_display_col_count = DAL_GENERAL.To_Int(row["fld_display_col_count"].ToString());

                set.fld_display_font_size = DAL_GENERAL.To_Int(row["fld_display_font_size"].ToString());

                set.fld_design = DAL_GENERAL.To_String(row["fld_design"].ToString());

                set.group_fld_visible = DAL_GENERAL.To_BOOL(row["group_fld_visible"].ToString());
                set.tab_name = DAL_GENERAL.To_String(row["tab_name"].ToString());

                set.col_product_id = DAL_GENERAL.To_String(row["col_product_id"].ToString());

                set.col_product_name = DAL_GENERAL.To_String(row["col_product_name"].ToString());

                set.col_item_picture = DAL_GENERAL.To_String(row["col_item_picture"].ToString());

                set.col_is_favorit = DAL_GENERAL.To_String(row["col_is_favorit"].ToString());

                set.col_group_category_id = DAL_GENERAL.To_String(row["col_group_category_id"].ToString());

                set.col_product_cotegory = DAL_GENERAL.To_String(row["col_product_cotegory"].ToString());

                set.col_product_unit = DAL_GENERAL.To_String(row["col_product_unit"].ToString());

                set.col_product_count = DAL_GENERAL.To_String(row["col_product_count"].ToString());

                set.col_product_time = DAL_GENERAL.To_String(row["col_product_time"].ToString());

                set.col_product_price = DAL_GENERAL.To_String(row["col_product_price"].ToString());

                set.row_fields_count = DAL_GENERAL.To_Int(row["row_fields_count"].ToString());

                set.col_widths = DAL_GENERAL.To_String(row["col_widths"].ToString());

                set.tab_caption = DAL_GENERAL.To_String(row["tab_caption"].ToString());

                set.fld_bar_design = DAL_GENERAL.To_String(row["fld_bar_design"].ToString());

                set.invoice_sample_photo = DAL_GENERAL.To_String(row["invoice_sample_photo"].ToString());

                set.printers_table = DAL_GENERAL.To_String(row["printers_table"].ToString());


                

                // A NULL bar size becomes 0, as in the string overload.
                if (row["bar_width"] == System.DBNull.Value)
                    set.bar_width = 0;
                else
                    set.bar_width = DAL_GENERAL.To_Int(row["bar_width"].ToString());

                if (row["bar_height"] == System.DBNull.Value)
                    set.bar_height = 0;
                else
                    set.bar_height = DAL_GENERAL.To_Int(row["bar_height"].ToString());




                set.fld_display_font_size = DAL_GENERAL.To_Int(row["fld_display_font_size"].ToString());
                set.printers_table = DAL_GENERAL.To_String(row["printers_table"].ToString());
            }
            return set;
        }

        /// <summary>
        /// جلب كل شاشات الصنفوف
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static DataTable Setting_Forms_All_Get(string kind)
        {
            // A null kind is treated as an empty string, and single quotes are doubled before the
            // value goes into the literal. Unlike Setting_Form_Get, the value is neither trimmed
            // nor lowercased, so the comparison follows the column's collation. Rows come back
            // ordered by form_id with every column of setting_forms.
            return DAL_GENERAL.select(
                     " SELECT * FROM [setting_forms] WHERE form_kind = '" + (kind ?? string.Empty).Replace("'", "''") + "' order by form_id ");
        }

        /// <summary>
        /// اختبار ما اذا كانت الشاشة مستخدمة
        /// </summary>
        /// <param name="form_id"></param>
        /// <returns></returns>
        public static string Setting_Forms_Is_Used(int form_id)
        {
            // An empty string means no reference was found; a non-empty message names the category
            // found, by the priority order of the checks below.
            string result = string.Empty;

            // The checks run in sequence and each match overwrites result, so a later match wins:
            // a form found by both sizer queries reports the menu message, and a permissions match
            // overrides both and returns at once.
            if (DAL_GENERAL.select(
                " SELECT form_name FROM [setting_sizer] WHERE form_id = " + form_id
                + " AND [visible] = 1 AND [active] = 1 ").Rows.Count > 0)

                result = "This Form Used In Sizer Home";

            // This second sizer query filters on panel_visible and _active instead of visible and
            // active.
            if (DAL_GENERAL.select(
                    " SELECT * FROM [setting_sizer] WHERE form_id = " + form_id
                                                     + " AND panel_visible = 1 AND _active = 1").Rows.Count > 0)

                result = "This Form Used In Sizer Menu";

            // Runs last and returns immediately on a match, so its message has the highest
            // priority.
            if (DAL_GENERAL.select(
                     "SELECT * FROM [Application_Forms_Permissions] WHERE form_id= " + form_id).Rows.Count > 0)


                {
                result = "This Form Used In Users Permissions";
                return result;
            }



            // Reached only when no permission row exists; result holds the last sizer message
            // found, or the empty string.
            return result;
        }







        /// <summary>
        /// تسجيل اعدادت النظام
        /// </summary>
        /// <returns></returns>
        public static bool Setting_Update()
        {

            // If the shared main connection is already open, the method returns true at once and
            // writes nothing; the update runs only when that connection is closed.
            if (DAL_GENERAL.DB_MAIN_CONNECTION.State == ConnectionState.Open) return true;
            // The UPDATE has no WHERE clause, so it writes every row of PASS, while
            // Setting_General_Get reads only the first row. Every value comes from
            // DAL_GENERAL.current_settings, and every listed column is overwritten, so the object
            // must be complete before this is called. Names such as @test1 only link the SET list
            // to the AddWithValue calls below; renaming one side requires renaming the other.
            string query = @"UPDATE PASS SET [Com_TaxNumber] = @Com_TaxNumber,
                       [Com_Email] = @Com_Email, [Com_Address] = @Com_Address,
                       [Com_Phone1] = @Com_Phone1,[Com_Phone2] = @Com_Phone2, [Com_RegisterIN1] = @CR,
                       [Com_RegisterIN2] = @CR2, [Com_RegisterOut] = @Com_RegisterOut, 
                       [Com_Otherlogo] = @EmpImage,[Com_Logo1] = @Com_Logo1,
                        [Com_Country] = @Com_Country, [Com_City] = @Com_City, [Com_Area] = @Com_Area
                    
                         ,Gr_Printer_Size = @test1 ,Gr_Sales_Tax_Type = @test2 ,Gr_Running_Jobs_Mode = @test3         
                          ,Gr_Profit_Margin_Calculation_Mode = @test4,Gr_Cost_Compression_Mode = @test5, Gr_Pass_Mode = @test6, Gr_Default_Sales_Type = @test7 

                          ,Gr_Item_Remarks_Mode = @test8 
                          ,Gr_Print_RegistrationNumber = @test11  ,Gr_VAT_Rates = @test12,Gr_Default_Type_Paid_Installment = @test13 
                          ,Gr_Print_Logo = @test16, Gr_Print_SlipNumber = @test17 ,Gr_Print_Terms = @test19 ,Gr_Default_Attention = @test20 
                          ,Gr_Print_Tax_When_Save = @test21 , Gr_Location_ID = @test22

                          ,Gr_Samll_Printer_Size = @test9
                          ,Gr_Installment_Sale = @test10,Gr_Print_Date_Mode = @test14 ,Gr_Print_Time_Mode = @test15 
                          ,Gr_Load_Logo = @Gr_Load_Logo,Gr_BillFoot1 = @gr_billfoot1,Gr_BillFoot2 = @gr_billfoot2,smptp_host = @test45,smptp_port = @test46
                          ,smptp_username = @test47,smptp_password = @test48,smptp_from_account = @test49,smptp_from_name = @test50,smptp_enable_ssl = @test51 ,[Max_Validity_Hours] = @test601
                          , Gr_Show_QTY = @test61 , Gr_Show_Discount = @test62 , Gr_Change_ItemPrice = @test63
                           ,BR_COM = @test64, BR_PER = @test65, BR_USERS = @test66 ,AP_COM = @test67 ,AP_PER = @test68 ,AP_USERS = @test69
                           ,Gr_Reservation_Numbers = @test70 ,Gr_Reservation_ComPort = @test71 ,Gr_Reservation_Baud = @test72 ,Gr_Card_Maestro_Store_ID = @test73 ,Gr_Card_Visa_Store_ID = @test74
                           ,Gr_Merge_WaitingList = @test75 ,Gr_SPC_First_Num = @test76 ,Gr_SPC_Second_Num = @test77
                           ,Gr_Payment_Bank_Account_ID = @test78 ,Gr_Card_Bank_Account_ID_Master = @test79,Gr_Card_Bank_Account_ID_Visa = @test80
                           ,Gr_InvCompCode = @test81 ,Gr_Invoice_Previewef = @test82
                           ,Gr_Account_Type = @test83 ,Gr_Posting_Mode3 = @test84 ,Gr_Multi_Warrantee = @test85
                           ,Gr_Railway = @test86 ,Gr_Railway_Company_ID = @test87 ";

            // counter starts at -1 and is replaced by the affected-row count only if
            // ExecuteNonQuery returns; an exception is rethrown, so -1 never reaches the return.
            var counter = -1;


            int count = 0;
            // The command runs on DAL_GENERAL's shared DB_MAIN_CONNECTION, the same object tested
            // at the top, rather than on a new connection.
            using (var conn = DAL_GENERAL.DB_MAIN_CONNECTION)
            {
                SqlCommand cmd = new SqlCommand(query, conn);


                SqlParameter com_taxnumber = cmd.Parameters
                    .AddWithValue("@Com_TaxNumber", DAL.DAL_GENERAL.current_settings.com_taxnumber);

                SqlParameter com_email = cmd.Parameters
                    .AddWithValue("@Com_Email", DAL.DAL_GENERAL.current_settings.com_email);

                SqlParameter com_address = cmd.Parameters
                    .AddWithValue("@Com_Address", DAL.DAL_GENERAL.current_settings.com_address);

                SqlParameter com_phone1 = cmd.Parameters
                    .AddWithValue("@Com_Phone1", DAL.DAL_GENERAL.current_settings.com_phone1);

                SqlParameter com_phone2 = cmd.Parameters
                    .AddWithValue("@Com_Phone2", DAL.DAL_GENERAL.current_settings.com_phone2);

                // @CR and @CR2 are the short names bound to Com_RegisterIN1 and Com_RegisterIN2 in
                // the SET list; Setting_General_Get reads those two columns back into the same two
                // properties.
                SqlParameter com_registerin1 = cmd.Parameters
                    .AddWithValue("@CR", DAL.DAL_GENERAL.current_settings.com_corporate_registration);

                SqlParameter com_registerin2 = cmd.Parameters
                    .AddWithValue("@CR2", DAL.DAL_GENERAL.current_settings.com_corporate_registration_article);

                SqlParameter com_registerout = cmd.Parameters
                    .AddWithValue("@Com_RegisterOut", DAL.DAL_GENERAL.current_settings.com_corporate_registration_article);





                // @EmpImage writes com_printed_img_url into Com_Otherlogo and @Com_Logo1 writes
                // com_printed_img into Com_Logo1; Setting_General_Get reads Com_Logo1 back as
                // image bytes.
                SqlParameter em_Image = cmd.Parameters
                    .AddWithValue("@EmpImage", DAL.DAL_GENERAL.current_settings.com_printed_img_url);

                SqlParameter com_logo1 = cmd.Parameters
                    .AddWithValue("@Com_Logo1", DAL.DAL_GENERAL.current_settings.com_printed_img);

                SqlParameter _com_country = cmd.Parameters
                    .AddWithValue("@Com_Country", DAL.DAL_GENERAL.current_settings.com_country);

                SqlParameter _com_city = cmd.Parameters
                    .AddWithValue("@Com_City", DAL.DAL_GENERAL.current_settings.com_city);

                SqlParameter _Data = cmd.Parameters
                    .AddWithValue("@Com_Area", DAL.DAL_GENERAL.current_settings.com_area);


                // @test1 to @test7 map in order to Gr_Printer_Size through Gr_Default_Sales_Type.
                // On load, the printer size, running-jobs mode, profit margin mode, pass mode and
                // default sales type are read with To_Int, while the sales tax type and cost
                // compression mode are read as strings.
                SqlParameter Gr_Print = cmd.Parameters
                    .AddWithValue("@test1", DAL.DAL_GENERAL.current_settings.gr_printer_size);

                SqlParameter Gr_SBC = cmd.Parameters
                    .AddWithValue("@test2", DAL.DAL_GENERAL.current_settings.gr_sales_tax_type);

                SqlParameter Gr_RJob = cmd.Parameters
                    .AddWithValue("@test3", DAL.DAL_GENERAL.current_settings.gr_running_jobs_mode);

                SqlParameter Gr_RPro = cmd.Parameters
                    .AddWithValue("@test4", DAL.DAL_GENERAL.current_settings.gr_profit_margin_calculation_mode);

                SqlParameter Gr_ICost = cmd.Parameters
                    .AddWithValue("@test5", DAL.DAL_GENERAL.current_settings.gr_cost_compression_mode);

                SqlParameter Gr_pmode = cmd.Parameters
                    .AddWithValue("@test6", DAL.DAL_GENERAL.current_settings.gr_pass_mode);

                SqlParameter Gr_ST = cmd.Parameters
                    .AddWithValue("@test7", DAL.DAL_GENERAL.current_settings.gr_default_sales_type);

                // @test8 carries gr_default_item_remarks into Gr_Item_Remarks_Mode, the column
                // Setting_General_Get reads that property from.
                SqlParameter Gr_IR = cmd.Parameters
                    .AddWithValue("@test8", DAL.DAL_GENERAL.current_settings.gr_default_item_remarks);

                // @test9 and @test10 appear later in the SET list (Gr_Samll_Printer_Size,
                // Gr_Installment_Sale) than their numbers suggest; matching by name makes the
                // position irrelevant.
                SqlParameter Gr_SmP = cmd.Parameters
                    .AddWithValue("@test9", DAL.DAL_GENERAL.current_settings.gr_small_printer_size);

                SqlParameter gr_installment_sale = cmd.Parameters
                    .AddWithValue("@test10", DAL.DAL_GENERAL.current_settings.gr_installment_sale);


                // @test11 stores gr_print_crn in Gr_Print_RegistrationNumber, which is read back
                // as a string.
                SqlParameter EmC_RN = cmd.Parameters
                    .AddWithValue("@test11", DAL.DAL_GENERAL.current_settings.gr_print_crn);

                SqlParameter Gr_Vat = cmd.Parameters
                    .AddWithValue("@test12", DAL.DAL_GENERAL.current_settings.gr_vat_rates);

                SqlParameter Gr_DTP = cmd.Parameters
                    .AddWithValue("@test13", DAL.DAL_GENERAL.current_settings.gr_default_type_paid_installmnt);

                // @test14 and @test15 write the print date and time modes; on load a NULL in
                // either column becomes 0.
                SqlParameter gr_show_print_prices_date = cmd.Parameters
                   .AddWithValue("@test14", DAL.DAL_GENERAL.current_settings.gr_print_date_mode);

                SqlParameter gr_show_print_prices_time = cmd.Parameters
                  .AddWithValue("@test15", DAL.DAL_GENERAL.current_settings.gr_print_time_mode);



                // @test16 writes gr_print_logo to Gr_Print_Logo; on load that column is cast
                // straight to byte[] and converted with To_BLOB_Image.
                SqlParameter EmC_Logo = cmd.Parameters
                    .AddWithValue("@test16", DAL.DAL_GENERAL.current_settings.gr_print_logo);

                SqlParameter Gr_PS = cmd.Parameters
                    .AddWithValue("@test17", DAL.DAL_GENERAL.current_settings.gr_print_slip_num);

                // This parameter uses a descriptive name instead of the @testN pattern; both
                // styles work because SqlClient matches parameters by name.
                SqlParameter gr_load_logo = cmd.Parameters
                   .AddWithValue("@Gr_Load_Logo", DAL.DAL_GENERAL.current_settings.gr_load_logo);


                SqlParameter EmC_Term = cmd.Parameters
                    .AddWithValue("@test19", DAL.DAL_GENERAL.current_settings.gr_print_terms);


                SqlParameter Gr_At = cmd.Parameters
                    .AddWithValue("@test20", DAL.DAL_GENERAL.current_settings.gr_default_attention);

                SqlParameter EmC_Tax = cmd.Parameters
                    .AddWithValue("@test21", DAL.DAL_GENERAL.current_settings.gr_print_tax_when_save);

                // Bill footers are written as held; on load a NULL footer becomes an empty string.
                SqlParameter gr_billfoot1 = cmd.Parameters
                    .AddWithValue("@gr_billfoot1", DAL.DAL_GENERAL.current_settings.gr_billfoot1);

                SqlParameter gr_billfoot2 = cmd.Parameters
                  .AddWithValue("@gr_billfoot2", DAL.DAL_GENERAL.current_settings.gr_billfoot2);

                // @test22 writes the location id to Gr_Location_ID, which is read back with
                // To_Int.
                SqlParameter Gr_ID = cmd.Parameters
                    .AddWithValue("@test22", DAL.DAL_GENERAL.current_settings.gr_location_id);

                SqlParameter Open_Items = cmd.Parameters
                    .AddWithValue("@test23", DAL.DAL_GENERAL.current_settings.gr_has_opened_items);

                SqlParameter ser_min = cmd.Parameters
                    .AddWithValue("@test24", DAL.DAL_GENERAL.current_settings.gr_serial_code_min_length);

                SqlParameter ser_max = cmd.Parameters
                    .AddWithValue("@test25", DAL.DAL_GENERAL.current_settings.gr_serial_code_max_length);

                SqlParameter ser_ok = cmd.Parameters
                    .AddWithValue("@test26", DAL.DAL_GENERAL.current_settings.gr_serial_code_requirment);

                SqlParameter ser_add = cmd.Parameters
                    .AddWithValue("@test27", DAL.DAL_GENERAL.current_settings.gr_serial_code_part_add_new);

                SqlParameter some_text = cmd.Parameters
                    .AddWithValue("@test28", DAL.DAL_GENERAL.current_settings.gr_serial_code_part_some_text);

                SqlParameter from_right = cmd.Parameters
                    .AddWithValue("@test29", DAL.DAL_GENERAL.current_settings.gr_serial_code_part_from_right);

                SqlParameter from_Left = cmd.Parameters
                    .AddWithValue("@test30", DAL.DAL_GENERAL.current_settings.gr_serial_code_part_from_left);

                SqlParameter fix_length = cmd.Parameters
                    .AddWithValue("@test31", DAL.DAL_GENERAL.current_settings.gr_serial_code_part_fix_length);

                SqlParameter print_Copy = cmd.Parameters
                    .AddWithValue("@test32", DAL.DAL_GENERAL.current_settings.gr_print_copy_count);

                SqlParameter save_weight = cmd.Parameters
                    .AddWithValue("@test33", DAL.DAL_GENERAL.current_settings.gr_print_save_weight);



                SqlParameter PO_Plus = cmd.Parameters
                   .AddWithValue("@test34", DAL.DAL_GENERAL.current_settings.gr_print_save_weight_plus);

                SqlParameter PO_Minus = cmd.Parameters
                   .AddWithValue("@test35", DAL.DAL_GENERAL.current_settings.gr_print_plus_minus);


                SqlParameter OGM_AR = cmd.Parameters
                   .AddWithValue("@test36", DAL.DAL_GENERAL.current_settings.gr_print_on_rows);


                SqlParameter Tablet_HO = cmd.Parameters
                    .AddWithValue("@test37", DAL.DAL_GENERAL.current_settings.gr_tablet_mode);

                SqlParameter Tablet_RS = cmd.Parameters
                    .AddWithValue("@test38", DAL.DAL_GENERAL.current_settings.gr_tablet_row_count);

                SqlParameter printer_port = cmd.Parameters
                    .AddWithValue("@test39", DAL.DAL_GENERAL.current_settings.gr_tablet_printer_port);


                SqlParameter printer_baud = cmd.Parameters
                  .AddWithValue("@test40", DAL.DAL_GENERAL.current_settings.gr_tablet_printer_baud);

                SqlParameter cloud_url = cmd.Parameters
                    .AddWithValue("@test41", DAL.DAL_GENERAL.current_settings.gr_cloud_url);

                SqlParameter logoUrl = cmd.Parameters
                        .AddWithValue("@test42", DAL.DAL_GENERAL.current_settings.gr_logo_url);






                // @test45 to @test51 write the SMTP columns; on load the port is read as an int,
                // the host, user name, password, account and sender name as strings, and
                // smptp_enable_ssl feeds the bool smptp_enable.
                SqlParameter smptp_host = cmd.Parameters
                    .AddWithValue("@test45", DAL.DAL_GENERAL.current_settings.smptp_host);

                SqlParameter smptp_port = cmd.Parameters
                    .AddWithValue("@test46", DAL.DAL_GENERAL.current_settings.smptp_port);



                SqlParameter smptp_username = cmd.Parameters
                    .AddWithValue("@test47", DAL.DAL_GENERAL.current_settings.smptp_username);

                SqlParameter smptp_password = cmd.Parameters
                    .AddWithValue("@test48", DAL.DAL_GENERAL.current_settings.smptp_password);



                SqlParameter smptp_from_account = cmd.Parameters
                   .AddWithValue("@test49", DAL.DAL_GENERAL.current_settings.smptp_from_account);

                SqlParameter smptp_from_name = cmd.Parameters
                   .AddWithValue("@test50", DAL.DAL_GENERAL.current_settings.smptp_from_name);



                SqlParameter smptp_Enable = cmd.Parameters
                    .AddWithValue("@test51", DAL.DAL_GENERAL.current_settings.smptp_enable);




                // @test601 breaks the numeric sequence but is matched by name to
                // [Max_Validity_Hours] like the others; it is read back as an int.
                SqlParameter Max_ValidityHours = cmd.Parameters
                    .AddWithValue("@test601", DAL.DAL_GENERAL.current_settings.gr_max_validity_hours);

              

                // @test61 to @test63 write Gr_Show_QTY, Gr_Show_Discount and Gr_Change_ItemPrice,
                // which are loaded back with To_BOOL.
                SqlParameter gr_show_qty = cmd.Parameters
                    .AddWithValue("@test61", DAL.DAL_GENERAL.current_settings.gr_show_qty);

                SqlParameter gr_show_discount = cmd.Parameters
                    .AddWithValue("@test62", DAL.DAL_GENERAL.current_settings.gr_show_discount);

                SqlParameter gr_change_itemPrice = cmd.Parameters
                    .AddWithValue("@test63", DAL.DAL_GENERAL.current_settings.gr_change_itemPrice);


                // @test64 to @test69 write BR_COM, BR_PER, BR_USERS, AP_COM, AP_PER and AP_USERS;
                // all six are read back with To_Int.
                SqlParameter Gr_BR_COM = cmd.Parameters
                .AddWithValue("@test64", DAL.DAL_GENERAL.current_settings.gr_BR_COM);

                SqlParameter Gr_BR_PER = cmd.Parameters
                    .AddWithValue("@test65", DAL.DAL_GENERAL.current_settings.gr_BR_PER);



                SqlParameter Gr_BR_USERS = cmd.Parameters
                    .AddWithValue("@test66", DAL.DAL_GENERAL.current_settings.gr_BR_USERS);


                SqlParameter Gr_AP_COM = cmd.Parameters
                .AddWithValue("@test67", DAL.DAL_GENERAL.current_settings.gr_AP_COM);

                SqlParameter Gr_AP_PER = cmd.Parameters
                    .AddWithValue("@test68", DAL.DAL_GENERAL.current_settings.gr_AP_PER);



                SqlParameter Gr_AP_USERS = cmd.Parameters
                    .AddWithValue("@test69", DAL.DAL_GENERAL.current_settings.gr_AP_USERS);


                // The reservation, card store, SPC and railway columns are also written by the
                // parameterless Setting_Resturant_Update, each method from its own shared object,
                // so whichever of the two runs last decides their stored values.
                SqlParameter Gr_Reservation_Numbers = cmd.Parameters
                    .AddWithValue("@test70", DAL.DAL_GENERAL.current_settings.gr_reservation_numbers);

                SqlParameter Gr_Reservation_ComPort = cmd.Parameters
                   .AddWithValue("@test71", DAL.DAL_GENERAL.current_settings.gr_reservation_comport);

                SqlParameter Gr_Reservation_Baud = cmd.Parameters
                    .AddWithValue("@test72", DAL.DAL_GENERAL.current_settings.gr_reservation_baud);

                SqlParameter Gr_Card_Maestro_Store_ID = cmd.Parameters
                    .AddWithValue("@test73", DAL.DAL_GENERAL.current_settings.gr_Card_Maestro_Store_ID);

                SqlParameter Gr_Card_Visa_Store_ID = cmd.Parameters
                    .AddWithValue("@test74", DAL.DAL_GENERAL.current_settings.gr_Card_Visa_Store_ID);



                SqlParameter Gr_Merge_WaitingList = cmd.Parameters
                    .AddWithValue("@test75", DAL.DAL_GENERAL.current_settings.gr_merge_waitinglist);


                SqlParameter Gr_SPC_First_Num = cmd.Parameters
                    .AddWithValue("@test76", DAL.DAL_GENERAL.current_settings.gr_spc_first_num);


                SqlParameter Gr_SPC_Second_Num = cmd.Parameters
                  .AddWithValue("@test77", DAL.DAL_GENERAL.current_settings.gr_spc_second_num);

                // @test78 to @test80 write the three bank account id columns; each is read back as
                // an int.
                SqlParameter Gr_Payment_Bank_Account_ID = cmd.Parameters
                    .AddWithValue("@test78", DAL.DAL_GENERAL.current_settings.gr_payment_bank_account_id);

                SqlParameter Gr_Card_Bank_Account_ID_Master = cmd.Parameters
                    .AddWithValue("@test79", DAL.DAL_GENERAL.current_settings.gr_card_bank_account_id_Master);

                SqlParameter Gr_Card_Bank_Account_ID_Visa = cmd.Parameters
                    .AddWithValue("@test80", DAL.DAL_GENERAL.current_settings.gr_card_bank_account_id_Visa);



                // @test81 to @test87 go to columns that Setting_General_Get NULL-tests, so a NULL
                // in any of them loads as 0.
                SqlParameter Gr_InvCompCode = cmd.Parameters
                   .AddWithValue("@test81", DAL.DAL_GENERAL.current_settings.gr_InvCompCode);

                SqlParameter Gr_Invoice_Previewef = cmd.Parameters
                   .AddWithValue("@test82", DAL.DAL_GENERAL.current_settings.gr_Invoice_Previewef);


                SqlParameter Gr_Account_Type = cmd.Parameters
                   .AddWithValue("@test83", DAL.DAL_GENERAL.current_settings.gr_Account_Type);

                SqlParameter Gr_Posting_Mode3 = cmd.Parameters
                   .AddWithValue("@test84", DAL.DAL_GENERAL.current_settings.gr_Posting_Mode3);

                SqlParameter Gr_Multi_Warrantee = cmd.Parameters
                   .AddWithValue("@test85", DAL.DAL_GENERAL.current_settings.gr_Multi_Warrantee);



                SqlParameter Gr_Railway = cmd.Parameters
               .AddWithValue("@test86", DAL.DAL_GENERAL.current_settings.gr_Railway);

                SqlParameter Gr_Railway_Company_ID = cmd.Parameters
                   .AddWithValue("@test87", DAL.DAL_GENERAL.current_settings.gr_Railway_Company_ID);







                try
                {
                    // SqlConnection.Open throws if the connection is already open, a state the
                    // guard at the top returns on before reaching this point.
                    conn.Open();

                    // ExecuteNonQuery returns the number of PASS rows updated; with no WHERE
                    // clause this is the number of rows in the table.
                    count = count + (int)cmd.ExecuteNonQuery();

                    counter = count;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally

                {
                    // The shared connection is closed on every path, including a rethrow, so the
                    // open-state guard at the top lets the next call proceed.
                    DAL_GENERAL.DB_MAIN_CONNECTION.Close();

                }
            }

            // Returns false only when the statement ran but changed no rows, which means PASS is
            // empty; a table with one row gives count 1 and true.
            return counter != 0;
        }



        /// <summary>
        /// تحديث رصيد العملات في الحساب بحسب رقم الحساب ونوع العملة
        /// </summary>
        /// <param name="accourt"></param>
        /// <returns></returns>
        public static bool Setting_Accourt_Currency_Update(int accourt)
        {
            // ارصدة الحسابات والصناديق في العملة الرئيسية
            bool d1 = DAL_GENERAL.one_op(
                     "UPDATE comp_acourts SET [comp_acourts_currency_balance] = ( " +
                     " select isnull( " +
                     " (ISNULL(sum(bouquet_debt), 0)-ISNULL(sum(bouquet_credit), 0))  " +
                     " from finance_bouquet where bouquet_account_id = " + accourt + ") , 0 ) where [comp_acourts_id] = " + accourt + "");


            // ارصدة الحسابات والصناديق في العملة الثانوية
            bool d2 = DAL_GENERAL.one_op(
                     "UPDATE comp_acourts SET [comp_acourts_another_currency_balance] = ( " +
                     " select isnull( " +
                     " (ISNULL(sum(bouquet_another_debt), 0)-ISNULL(sum(bouquet_another_credit), 0))  " +
                     " from finance_bouquet where bouquet_another_currency_id= comp_acourts_another_currency_id " +
                     " and bouquet_account_id = " + accourt + ") , 0 ) where [comp_acourts_id] = " + accourt + " ");


            // ارصدة الحسابات والصناديق في العملة الثالثة    
            bool d3 = DAL_GENERAL.one_op(
                    "UPDATE comp_acourts SET [comp_acourts_another_currency_balance2] = ( "
                    + "    select isnull( "
                    + "     (ISNULL(sum(bouquet_another_debt2), 0)-ISNULL(sum(bouquet_another_credit2), 0))  "
                    + "    from finance_bouquet where bouquet_another_currency_id2= comp_acourts_another_currency_id2 "
                    + "     and bouquet_account_id = " + accourt + ") , 0 ) where [comp_acourts_id] = " + accourt + "");


            // ارصدة الحسابات والصناديق في العملة الرابعة
            bool d4 = DAL_GENERAL.one_op(
                     "UPDATE comp_acourts SET [comp_acourts_another_currency_balance3] = ( "
                   + "     select isnull( "
                   + "     (ISNULL(sum(bouquet_another_debt3), 0)-ISNULL(sum(bouquet_another_credit3), 0))  "
                   + "     from finance_bouquet where bouquet_another_currency_id3= comp_acourts_another_currency_id3 "
                   + "     and bouquet_account_id = " + accourt + ") , 0 ) where [comp_acourts_id] = " + accourt + "");


            // ارصدة الحسابات والصناديق في العملة الخامسة
            bool d5 = DAL_GENERAL.one_op(
                     "UPDATE comp_acourts SET [comp_acourts_another_currency_balance4] = ( "
                   + "      select isnull( "
                   + "     (ISNULL(sum(bouquet_another_debt4), 0)-ISNULL(sum(bouquet_another_credit4), 0))  "
                   + "     from finance_bouquet where bouquet_another_currency_id4= comp_acourts_another_currency_id4 "
                   + "     and bouquet_account_id = " + accourt + ") , 0 ) where [comp_acourts_id] = " + accourt + "");






            // تحديث ارصدة حسابات البنوك
            bool d6 = DAL_GENERAL.one_op(
                     "UPDATE comp_acourts SET [comp_acourts_Bank_Balance] = ( "
                  + "      select isnull( "
                  + "     (ISNULL(sum(bouquet_debt), 0)-ISNULL(sum(bouquet_credit), 0))  "
                  + "      from finance_bouquet where bouquet_account_id = " + accourt + " and bouquet_IS_Bank_Deposit=1 ) , 0 ) where [comp_acourts_id] = " + accourt + "");



            // All six statements above have already run when this expression is evaluated, so a
            // failure in one does not stop the rest; true needs every one_op call to succeed. Each
            // balance is sum(debit) minus sum(credit) over finance_bouquet rows for the account,
            // with ISNULL making an account without rows 0: debits 500 and 200 with a credit of
            // 300 give 400. The other currencies count only rows whose currency id equals the one
            // stored on the account, and the bank balance only rows with bouquet_IS_Bank_Deposit =
            // 1.
            return d1 && d2 && d3 && d4 && d5 && d6;
        }


        /// <summary>
        /// تحديث رقم الحساب المعادل للمندوبين وسطور القبض والدفع
        /// </summary>
        /// <param name="accourt"></param>
        /// <returns></returns>
        public static bool Setting_Accourt_Equal_Update(int accourt)
        {
            // Opens its own connection from the connection string, separate from the shared main
            // connection; no transaction joins the two statements, so if the second fails the
            // first stays applied.
            using (var conn = new SqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                conn.Open();
                // The UPDATE has no WHERE clause, so every row of delegate_employee gets EMP_NUM
                // set to accourt.
                SqlCommand cmd = new SqlCommand("UPDATE delegate_employee SET [EMP_NUM] = @accourt", conn);
                cmd.Parameters.AddWithValue("@accourt", accourt);
                cmd.ExecuteNonQuery();
                // Only CommandText changes; the command keeps its @accourt parameter, so the
                // second statement reuses the bound value and sets ACC_CU_NUM on every row of
                // account_rec_pay_lines.
                cmd.CommandText = "UPDATE account_rec_pay_lines SET [ACC_CU_NUM] = @accourt";
                cmd.ExecuteNonQuery();
            }
            // true is returned whenever both statements complete; any failure reaches the caller
            // as an exception, never as false.
            return true;
        }


        /// <summary>
        /// تحديث رصيد الوزن في كل الحسابات بحسب رقم الحساب   
        /// </summary>
        /// <param name="accourt"></param>
        /// <returns></returns>
        public static bool Setting_Accourt_Quntity_Update(int accourt)
        {
            // رصيد الحساب = الرصيد الابتدائي + رصيد حركات البيع والشراء
            string qu1_2_3 = "UPDATE comp_acourts SET [comp_acourts_quantity_balance] = ( "
                       + " isnull((select top 1 [item_barcode_visual_quantity_balance] from [items_barcodes] where [items_barcodes].[item_barcode_acourt_id] "
                         + "  =  " + accourt + ""

                       + " ) + (select isnull(sum((bil_amount+plus_count) - (bil_amount_return+minus_count)),0) from bill_items where bill_account_id = " + accourt

                       + ") ,0) where [comp_acourts_id] = " + accourt + "";




            // اجمالي قيود الصنف الواحد 
            string qu4 = " UPDATE [items_barcodes] SET [item_barcode_visual_quantity_balance]"
                        + "  =  (ISNULL((select sum(open_amount) from item_open_move where open_move_barcode_value  "
                        + "       = [items_barcodes].[item_barcode_value] and open_item_type  = [items_barcodes].[item_barcode_unit_id])  ,0)) "
                        + "  + (ISNULL((select sum(service_amount) from service_movement where service_movement.serv_barcode "
                        + "      = [items_barcodes].[item_barcode_value] and service_movement.service_item_type  "
                        + "      = [items_barcodes].[item_barcode_unit_id]) ,0))"
                        + "  + (  ISNULL((select  sum(exit_amount)+SUM(isnull(exit_count,0))  from exit_store where exit_item_type "
                        + "       = [items_barcodes].[item_barcode_unit_id] and exit_barcode = [items_barcodes].item_barcode_value) ,0)  "
                        + " - (ISNULL((select sum(entry_item_amount) from entry_store where entry_item_unit_id  "
                        + "       = [items_barcodes].[item_barcode_unit_id] and entry_item_barcode = [items_barcodes].item_barcode_value) ,0)) "
                        + " )"
                        + "   WHERE [item_barcode_acourt_id] = " + accourt + "";


            // qu4 runs first so qu1_2_3 reads freshly recomputed barcode balances; &&
            // short-circuits, so if qu4 fails qu1_2_3 is skipped. qu4 sets each barcode of the
            // account to opening moves + service moves + (exit amounts + exit counts − entry
            // amounts), matched on barcode and unit: 10 + 2 + (5 + 1 − 3) = 15. qu1_2_3 adds the
            // bill total sum((bil_amount+plus_count) − (bil_amount_return+minus_count)); a bill
            // 4+1−1−0 = 4 gives 19. Without a barcode row the sum is NULL and isnull stores 0.
            return DAL_GENERAL.one_op(qu4) && DAL_GENERAL.one_op(qu1_2_3);
        }

        /// <summary>
        /// جلب اعدادت النظام
        /// </summary>
        public static void Setting_General_Get()
        {
            // Rows[0] requires PASS to hold at least one row; an empty table throws
            // IndexOutOfRangeException before anything is assigned. SELECT * means every column
            // named below must exist in PASS, or the DataRow indexer throws ArgumentException.
            DataRow row = DAL_GENERAL.select(@"SELECT * FROM dbo.PASS").Rows[0];
            // A fresh object is filled and assigned to current_settings only at the end, so if any
            // read throws, the previously published settings stay in place.
            SETTING_GENERAL set = new SETTING_GENERAL();

            // Mode and size values become ints through To_Int on the column's text, while the
            // sales tax type and cost compression mode stay strings.
            set.gr_running_jobs_mode = DAL_GENERAL.To_Int(row["Gr_Running_Jobs_Mode"].ToString());

            set.gr_printer_size = DAL_GENERAL.To_Int(row["Gr_Printer_Size"].ToString());

            set.gr_sales_tax_type = DAL_GENERAL.To_String(row["Gr_Sales_Tax_Type"].ToString());

            set.gr_profit_margin_calculation_mode = DAL_GENERAL.To_Int(row["Gr_Profit_Margin_Calculation_Mode"].ToString());

            set.gr_cost_compression_mode = DAL_GENERAL.To_String(row["Gr_Cost_Compression_Mode"].ToString());

            set.gr_pass_mode = DAL_GENERAL.To_Int(row["Gr_Pass_Mode"].ToString());


            set.gr_default_sales_type = DAL_GENERAL.To_Int(row["Gr_Default_Sales_Type"].ToString());

            set.gr_default_item_remarks = DAL_GENERAL.To_Int(row["Gr_Item_Remarks_Mode"].ToString());

            set.gr_small_printer_size = DAL_GENERAL.To_Int(row["Gr_Samll_Printer_Size"].ToString());


            // Nullable columns are tested for DBNull and mapped to 0 or an empty string; columns
            // read without this test go straight through ToString, where NULL becomes "" before
            // conversion.
            if (row["Gr_Installment_Sale"] == System.DBNull.Value) set.gr_installment_sale = 0;

            else
                set.gr_installment_sale = DAL_GENERAL.To_Int(row["Gr_Installment_Sale"].ToString());



            set.gr_print_crn = DAL_GENERAL.To_String(row["Gr_Print_RegistrationNumber"].ToString());

            // The VAT rate is read with To_Double rather than To_Int, so it is kept as a double.
            set.gr_vat_rates = DAL_GENERAL.To_Double(row["Gr_VAT_Rates"].ToString());

            set.gr_default_type_paid_installmnt = DAL_GENERAL.To_Int(row["Gr_Default_Type_Paid_Installment"].ToString());

            if (row["Gr_Default_Payment_Type"] == System.DBNull.Value) set.gr_default_payment_type = 0;
            else
                set.gr_default_payment_type = DAL_GENERAL.To_Int(row["Gr_Default_Payment_Type"].ToString());


            if (row["Gr_Default_Currency_ID"] == System.DBNull.Value) set.gr_default_currency_id = 0;
            else
                set.gr_default_currency_id = DAL_GENERAL.To_Int(row["Gr_Default_Currency_ID"].ToString());




            if (row["Gr_Print_Date_Mode"] == System.DBNull.Value) set.gr_print_date_mode = 0;
            else
                set.gr_print_date_mode = DAL_GENERAL.To_Int(row["Gr_Print_Date_Mode"].ToString());


            if (row["Gr_Print_Time_Mode"] == System.DBNull.Value) set.gr_print_time_mode = 0;
            else
                set.gr_print_time_mode = DAL_GENERAL.To_Int(row["Gr_Print_Time_Mode"].ToString());



            // Gr_Print_Logo is cast directly to byte[], so the column must hold a value; a DBNull
            // there throws InvalidCastException and nothing is published.
            set.gr_print_logo = DAL_GENERAL.To_BLOB_Image((byte[])row["Gr_Print_Logo"]);


            if (row["Gr_Load_Logo"] == System.DBNull.Value) set.gr_load_logo = 0;

            else
                set.gr_load_logo = DAL_GENERAL.To_Int(row["Gr_Load_Logo"].ToString());

            set.gr_print_slip_num = DAL_GENERAL.To_Int(row["Gr_Print_SlipNumber"].ToString());

            set.gr_print_terms = DAL_GENERAL.To_String(row["Gr_Print_Terms"].ToString());

            set.gr_default_attention = DAL_GENERAL.To_Int(row["Gr_Default_Attention"].ToString());

            set.gr_print_tax_when_save = DAL_GENERAL.To_Int(row["Gr_Print_Tax_When_Save"].ToString());


            if (row["Gr_BillFoot1"] == System.DBNull.Value) set.gr_billfoot1 = string.Empty;

            else
                set.gr_billfoot1 = DAL_GENERAL.To_String(row["Gr_BillFoot1"].ToString());


            if (row["Gr_BillFoot2"] == System.DBNull.Value) set.gr_billfoot2 = string.Empty;

            else
                set.gr_billfoot2 = DAL_GENERAL.To_String(row["Gr_BillFoot2"].ToString());


            set.gr_location_id = DAL_GENERAL.To_Int(row["Gr_Location_ID"].ToString());

            set.gr_has_opened_items = DAL_GENERAL.To_BOOL(row["Gr_Has_Opened_Items"].ToString());


            // Of the serial-code settings only the minimum and maximum lengths map NULL to 0; the
            // others are converted without a NULL test, so a NULL reaches To_Int, To_BOOL or
            // To_String as an empty string.
            if (row["serial_code_min_length"] == System.DBNull.Value) set.gr_serial_code_min_length = 0;
            else
                set.gr_serial_code_min_length = DAL_GENERAL.To_Int(row["serial_code_min_length"].ToString());


            if (row["serial_code_max_length"] == System.DBNull.Value) set.gr_serial_code_max_length = 0;

            else
                set.gr_serial_code_max_length = DAL_GENERAL.To_Int(row["serial_code_max_length"].ToString());


            set.gr_serial_code_requirment = DAL_GENERAL.To_Int(row["serial_code_requirment"].ToString());


            set.gr_serial_code_part_add_new = DAL_GENERAL.To_BOOL(row["serial_code_part_add_new"].ToString());


            set.gr_serial_code_part_some_text = DAL_GENERAL.To_String(row["serial_code_part_some_text"].ToString());


            set.gr_serial_code_part_from_right = DAL_GENERAL.To_Int(row["serial_code_part_from_right"].ToString());

            set.gr_serial_code_part_from_left = DAL_GENERAL.To_Int(row["serial_code_part_from_left"].ToString());

            set.gr_serial_code_part_fix_length = DAL_GENERAL.To_Int(row["serial_code_part_fix_length"].ToString());

            set.gr_print_copy_count = DAL_GENERAL.To_Int(row["gr_print_copy_count"].ToString());

            set.gr_print_save_weight = DAL_GENERAL.To_BOOL(row["gr_print_save_weight"].ToString());

            set.gr_print_save_weight_plus = DAL_GENERAL.To_BOOL(row["gr_print_save_weight_plus"].ToString());

            set.gr_print_plus_minus = DAL_GENERAL.To_Int(row["gr_print_plus_minus"].ToString());

            set.gr_print_on_rows = DAL_GENERAL.To_BOOL(row["gr_print_on_rows"].ToString());


            // The tablet properties come from differently named columns: gr_tablet_mode from
            // Gr_TabletHouse, and the row count, printer port and baud from the Gr_Tablet*
            // columns.
            set.gr_tablet_mode = DAL_GENERAL.To_BOOL(row["Gr_TabletHouse"].ToString());


            set.gr_tablet_row_count = DAL_GENERAL.To_Int(row["Gr_TabletRowCount"].ToString());

            set.gr_tablet_printer_port = DAL_GENERAL.To_String(row["Gr_TabletPrinterPort"].ToString());

            set.gr_tablet_printer_baud = DAL_GENERAL.To_Int(row["Gr_TabletPrinterBaud"].ToString());


            set.gr_cloud_url = DAL_GENERAL.To_String(row["cloud_url"].ToString());

            set.gr_owner_name_aslogo = DAL_GENERAL.To_Int(row["Gr_Owner_Name_AsLogo"].ToString());

            set.gr_logo_url = DAL_GENERAL.To_String(row["Gr_Company_Logo"].ToString());

            set.gr_edit_inv_after_close = DAL_GENERAL.To_Int(row["Gr_Edit_Inv_After_Close"].ToString());

            set.gr_edit_inv_after_close_after_cloud = DAL_GENERAL.To_Int(row["Gr_Edit_Inv_After_Close_After_Cloud"].ToString());

            set.gr_show_qty = DAL_GENERAL.To_BOOL(row["Gr_Show_QTY"].ToString());

            set.gr_show_discount = DAL_GENERAL.To_BOOL(row["Gr_Show_Discount"].ToString());

            set.gr_change_itemPrice = DAL_GENERAL.To_BOOL(row["Gr_Change_ItemPrice"].ToString());


            set.gr_BR_COM = DAL_GENERAL.To_Int(row["BR_COM"].ToString());


            set.gr_BR_PER = DAL_GENERAL.To_Int(row["BR_PER"].ToString());


            set.gr_BR_USERS = DAL_GENERAL.To_Int(row["BR_USERS"].ToString());

            set.gr_AP_COM = DAL_GENERAL.To_Int(row["AP_COM"].ToString());


            set.gr_AP_PER = DAL_GENERAL.To_Int(row["AP_PER"].ToString());


            set.gr_AP_USERS = DAL_GENERAL.To_Int(row["AP_USERS"].ToString());

            set.com_phone1 = DAL_GENERAL.To_String(row["com_phone1"].ToString());

            set.com_phone2 = DAL_GENERAL.To_String(row["com_phone2"].ToString());


            // Com_Logo1 is also cast directly to byte[] and must not be NULL.
            set.com_printed_img = DAL_GENERAL.To_BLOB_Image((byte[])row["Com_Logo1"]);

            // When gr_load_logo is above 1, the logo location is taken from the com_files row
            // whose form_name is com_logo, and a missing row gives an empty string. For 0 or 1,
            // com_printed_img_url is not set and keeps the value a new SETTING_GENERAL gives it.
            if (DAL_GENERAL.To_Int(set.gr_load_logo) > 1)
            {
                DataRow row_file = DAL_GENERAL.Get_DataRow_First("select [image] from [com_files] WHERE [form_name] = N'com_logo'");

                if (row_file == null) set.com_printed_img_url = ""; else set.com_printed_img_url = DAL_GENERAL.To_String(row_file["image"].ToString());
            }

            set.com_corporate_registration = DAL_GENERAL.To_String(row["Com_RegisterIN1"].ToString());

            set.com_corporate_registration_article = DAL_GENERAL.To_String(row["Com_RegisterIN2"].ToString());

            set.com_email = DAL_GENERAL.To_String(row["com_email"].ToString());

            set.com_taxnumber = DAL_GENERAL.To_String(row["com_taxnumber"].ToString());

            set.com_address = DAL_GENERAL.To_String(row["com_address"].ToString());

            set.gr_max_validity_hours = DAL_GENERAL.To_Int(row["Max_Validity_Hours"].ToString());

            set.smptp_host = DAL_GENERAL.To_String(row["smptp_host"].ToString());



            set.smptp_port = DAL_GENERAL.To_Int(row["smptp_port"].ToString());



            set.smptp_username = DAL_GENERAL.To_String(row["smptp_username"].ToString());

            set.smptp_password = DAL_GENERAL.To_String(row["smptp_password"].ToString());



            set.smptp_from_account = DAL_GENERAL.To_String(row["smptp_from_account"].ToString());

            set.smptp_from_name = DAL_GENERAL.To_String(row["smptp_from_name"].ToString());



            set.smptp_enable = DAL_GENERAL.To_BOOL(row["smptp_enable_ssl"].ToString());

            set.com_country = DAL_GENERAL.To_String(row["com_country"].ToString());

            set.com_city = DAL_GENERAL.To_String(row["com_city"].ToString());

            set.com_area = DAL_GENERAL.To_String(row["com_area"].ToString());

            // Gr_User_ID through Gr_Verify_Cash_Drawer are only loaded here; neither UPDATE in
            // this class writes those columns.
            set.gr_user_id = DAL_GENERAL.To_Int(row["Gr_User_ID"].ToString());

            set.gr_user_code = DAL_GENERAL.To_String(row["Gr_User_Code"].ToString());

            set.gr_publishing_software_type = DAL_GENERAL.To_Int(row["Gr_Publishing_Software_Type"].ToString());

            set.gr_max_points_count = DAL_GENERAL.To_Int(row["Gr_Max_Points_Count"].ToString());

            set.gr_update_fiscal_year = DAL_GENERAL.To_BOOL(row["Gr_Update_Fiscal_Year"].ToString());

            set.gr_root_update = DAL_GENERAL.To_String(row["Gr_Root_Update"].ToString());

            set.gr_update_seconds_interval = DAL_GENERAL.To_Int(row["Gr_Update_Seconds_Interval"].ToString());

            set.gr_verify_cash_drawer = DAL_GENERAL.To_BOOL(row["Gr_Verify_Cash_Drawer"].ToString());

            set.gr_show_qty = DAL_GENERAL.To_BOOL(row["Gr_Show_QTY"].ToString());

            set.gr_show_discount = DAL_GENERAL.To_BOOL(row["Gr_Show_Discount"].ToString());

            set.gr_change_itemPrice = DAL_GENERAL.To_BOOL(row["Gr_Change_ItemPrice"].ToString());


            set.gr_BR_COM = DAL_GENERAL.To_Int(row["BR_COM"].ToString());


            set.gr_BR_PER = DAL_GENERAL.To_Int(row["BR_PER"].ToString());


            set.gr_BR_USERS = DAL_GENERAL.To_Int(row["BR_USERS"].ToString());


            set.gr_AP_COM = DAL_GENERAL.To_Int(row["AP_COM"].ToString());


            set.gr_AP_PER = DAL_GENERAL.To_Int(row["AP_PER"].ToString());


            set.gr_AP_USERS = DAL_GENERAL.To_Int(row["AP_USERS"].ToString());
            if (row["Gr_Restricted_User_Can_Recieve_After_Five"] == System.DBNull.Value)
            {
                set.gr_restricted_user_can_recieve_after_five = 0;
            }
            else
                set.gr_restricted_user_can_recieve_after_five = DAL_GENERAL.To_Int(row["Gr_Restricted_User_Can_Recieve_After_Five"].ToString());

            if (row["Gr_Restricted_User_Allow_Edit_Amount_After_Five"] == System.DBNull.Value)
            {
                set.gr_restricted_user_allow_edit_amount_after_five = 0;
            }
            else
                set.gr_restricted_user_allow_edit_amount_after_five = DAL_GENERAL.To_Int(row["Gr_Restricted_User_Allow_Edit_Amount_After_Five"].ToString());




            set.gr_reservation_numbers = DAL_GENERAL.To_Int(row["Gr_Reservation_Numbers"].ToString());

            set.gr_reservation_comport = DAL_GENERAL.To_Int(row["Gr_Reservation_ComPort"].ToString());

            set.gr_reservation_baud = DAL_GENERAL.To_Int(row["Gr_Reservation_Baud"].ToString());

            set.gr_Card_Maestro_Store_ID = DAL_GENERAL.To_Int(row["Gr_Card_Maestro_Store_ID"].ToString());

            set.gr_Card_Visa_Store_ID = DAL_GENERAL.To_Int(row["Gr_Card_Visa_Store_ID"].ToString());

            set.gr_merge_waitinglist = DAL_GENERAL.To_Int(row["Gr_Merge_WaitingList"].ToString());

            // Gr_SPC_First_Num is read with To_BOOL while Gr_SPC_Second_Num is an int;
            // Setting_Update binds this property as held, and Setting_Resturant_Update passes its
            // own copy through To_Int before binding.
            set.gr_spc_first_num = DAL_GENERAL.To_BOOL(row["Gr_SPC_First_Num"].ToString());

            set.gr_spc_second_num = DAL_GENERAL.To_Int(row["Gr_SPC_Second_Num"].ToString());

            set.gr_payment_bank_account_id = DAL_GENERAL.To_Int(row["Gr_Payment_Bank_Account_ID"].ToString());

            set.gr_card_bank_account_id_Master = DAL_GENERAL.To_Int(row["Gr_Card_Bank_Account_ID_Master"].ToString());

            set.gr_card_bank_account_id_Visa = DAL_GENERAL.To_Int(row["Gr_Card_Bank_Account_ID_Visa"].ToString());

            // The columns from Gr_InvCompCode to Gr_Railway_Company_ID are all NULL-tested and
            // default to 0.
            if (row["Gr_InvCompCode"] == System.DBNull.Value)
                set.gr_InvCompCode = 0;
            else
                set.gr_InvCompCode = DAL_GENERAL.To_Int(row["Gr_InvCompCode"].ToString());

            if (row["Gr_Invoice_Previewef"] == System.DBNull.Value)
                set.gr_Invoice_Previewef = 0;
            else
                set.gr_Invoice_Previewef = DAL_GENERAL.To_Int(row["Gr_Invoice_Previewef"].ToString());




            if (row["Gr_Account_Type"] == System.DBNull.Value)
                set.gr_Account_Type = 0;
            else
                set.gr_Account_Type = DAL_GENERAL.To_Int(row["Gr_Account_Type"].ToString());




            if (row["Gr_Posting_Mode3"] == System.DBNull.Value)
                set.gr_Posting_Mode3 = 0;
            else
                set.gr_Posting_Mode3 = DAL_GENERAL.To_Int(row["Gr_Posting_Mode3"].ToString());


            if (row["Gr_Multi_Warrantee"] == System.DBNull.Value)
                set.gr_Multi_Warrantee = 0;
            else
                set.gr_Multi_Warrantee = DAL_GENERAL.To_Int(row["Gr_Multi_Warrantee"].ToString());



            if (row["Gr_Railway"] == System.DBNull.Value)
                set.gr_Railway = 0;
            else
                set.gr_Railway = DAL_GENERAL.To_Int(row["Gr_Railway"].ToString());


            if (row["Gr_Railway_Company_ID"] == System.DBNull.Value)
                set.gr_Railway_Company_ID = 0;
            else
                set.gr_Railway_Company_ID = DAL_GENERAL.To_Int(row["Gr_Railway_Company_ID"].ToString());


            // Gr_Installed_App_Code and gr_a9sam are written back only by the parameterless
            // Setting_Resturant_Update.
            set.gr_installed_app_code = DAL_GENERAL.To_Int(row["Gr_Installed_App_Code"].ToString());

            set.gr_a9sam = DAL_GENERAL.To_Int(row["gr_a9sam"].ToString());

            // current_settings is reached through the using static import of DAL_GENERAL; this
            // single assignment replaces the published object with the fully built one.
            current_settings = set;
        }



        /// <summary>
        /// تحديث اعدادت الاصناف ونقاط البيع
        /// </summary>
        /// <returns></returns>
        public static bool Setting_Resturant_Update()
        {
            // Like Setting_Update this has no WHERE clause and writes every PASS row, but its
            // values come from DAL_GENERAL.setting_resturant rather than current_settings. It
            // covers the serial-code, reservation, card store, SPC and railway columns plus
            // Gr_Installed_App_Code and gr_a9sam.
            string query = @"UPDATE   PASS   SET 

                              [serial_code_min_length] = @serial_code_min_length
                              , [serial_code_max_length] = @serial_code_max_length
                              , [serial_code_requirment] = @serial_code_requirment

                              , [Gr_SPC_First_Num]= @Gr_SPC_First_Num , [Gr_SPC_Second_Num]= @Gr_SPC_Second_Num
                              , [Gr_Reservation_Numbers] = @Gr_Reservation_Numbers 
                              , [Gr_Reservation_ComPort] = @Gr_Reservation_ComPort 
                              , [Gr_Reservation_Baud] = @Gr_Reservation_Baud
                              , [Gr_Card_Maestro_Store_ID] = @Gr_Card_Maestro_Store_ID 
                              , [Gr_Card_Visa_Store_ID] = @Gr_Card_Visa_Store_ID

                              , [serial_code_part_add_new] = @serial_code_part_add_new 
                              , [serial_code_part_fix_length] = @serial_code_part_fix_length
                              , [serial_code_part_from_left] = @serial_code_part_from_left 
                              , [serial_code_part_from_right] = @serial_code_part_from_right  
                              , [serial_code_part_some_text] = @serial_code_part_some_text
                              , [Gr_Railway] =@Gr_Railway
                              , [Gr_Railway_Company_ID] =@Gr_Railway_Company_ID


                              ,[Gr_Installed_App_Code] = @Gr_Installed_App_Code
                              ,[gr_a9sam] = @gr_a9sam
                             ";
            // Stays false if Open or the UPDATE throws; every exception in this method is
            // swallowed and turned into false.
            bool success = false;
            // Same guard as Setting_Update: when the shared connection is already open, true is
            // returned and nothing is written.
            if (DAL_GENERAL.DB_MAIN_CONNECTION.State == ConnectionState.Open) return true;
            using (var conn = DAL_GENERAL.DB_MAIN_CONNECTION)
            {
                // The command is built on the shared connection, which is opened inside the try,
                // so a failed Open is also reported as false.
                SqlCommand cmd = new SqlCommand(query, conn);

                // Every value here comes from DAL_GENERAL.setting_resturant, and each parameter
                // carries its column's name, unlike the @testN names used by Setting_Update.
                SqlParameter gr_reservation_numbers = cmd.Parameters
                .AddWithValue("@Gr_Reservation_Numbers", DAL_GENERAL.setting_resturant.gr_reservation_numbers);

                SqlParameter gr_reservation_comport = cmd.Parameters
                    .AddWithValue("@Gr_Reservation_ComPort", DAL_GENERAL.setting_resturant.gr_reservation_comport);

                SqlParameter gr_reservation_baud = cmd.Parameters
                     .AddWithValue("@Gr_Reservation_Baud", DAL_GENERAL.setting_resturant.gr_reservation_baud);

                SqlParameter gr_Card_Maestro_Store_ID = cmd.Parameters
                     .AddWithValue("@Gr_Card_Maestro_Store_ID", DAL_GENERAL.setting_resturant.gr_Card_Maestro_Store_ID);

                SqlParameter gr_Card_Visa_Store_ID = cmd.Parameters
                     .AddWithValue("@Gr_Card_Visa_Store_ID", DAL_GENERAL.setting_resturant.gr_Card_Visa_Store_ID);

                // gr_spc_first_num is converted with To_Int before binding, so the parameter
                // carries the integer form of that value.
                SqlParameter gr_spc_first_numSTR = cmd.Parameters
                    .AddWithValue("@Gr_SPC_First_Num", DAL.DAL_GENERAL.To_Int(DAL.DAL_GENERAL.setting_resturant.gr_spc_first_num));

                SqlParameter gr_spc_second_num = cmd.Parameters
                    .AddWithValue("@Gr_SPC_Second_Num", DAL_GENERAL.setting_resturant.gr_spc_second_num);


                // Serial-code lengths and the requirement are written as held; on load, NULL
                // lengths come back as 0.
                SqlParameter serial_code_min_length = cmd.Parameters
                     .AddWithValue("@serial_code_min_length", DAL_GENERAL.setting_resturant.gr_serial_code_min_length);

                SqlParameter serial_code_max_length = cmd.Parameters
                     .AddWithValue("@serial_code_max_length", DAL_GENERAL.setting_resturant.gr_serial_code_max_length);

                SqlParameter serial_code_requirment = cmd.Parameters
                     .AddWithValue("@serial_code_requirment", DAL_GENERAL.setting_resturant.gr_serial_code_requirment);





                SqlParameter serial_code_part_add_new = cmd.Parameters
                    .AddWithValue("@serial_code_part_add_new", DAL_GENERAL.setting_resturant.gr_serial_code_part_add_new);

                SqlParameter serial_code_part_fix_length = cmd.Parameters
                          .AddWithValue("@serial_code_part_fix_length", DAL_GENERAL.setting_resturant.gr_serial_code_part_fix_length);

                SqlParameter serial_code_part_from_left = cmd.Parameters
                          .AddWithValue("@serial_code_part_from_left", DAL_GENERAL.setting_resturant.gr_serial_code_part_from_left);

                SqlParameter serial_code_part_from_right = cmd.Parameters
                          .AddWithValue("@serial_code_part_from_right", DAL_GENERAL.setting_resturant.gr_serial_code_part_from_right);

                SqlParameter serial_code_part_some_text = cmd.Parameters
                  .AddWithValue("@serial_code_part_some_text", DAL_GENERAL.setting_resturant.gr_serial_code_part_some_text);



                SqlParameter gr_Railway = cmd.Parameters
                   .AddWithValue("@Gr_Railway", DAL_GENERAL.setting_resturant.gr_Railway);

                SqlParameter gr_Railway_Company_ID = cmd.Parameters
                   .AddWithValue("@Gr_Railway_Company_ID", DAL_GENERAL.setting_resturant.gr_Railway_Company_ID);






                //Application Code
                SqlParameter gr_installed_app_code = cmd.Parameters
                .AddWithValue("@Gr_Installed_App_Code", DAL_GENERAL.setting_resturant.gr_installed_app_code);


                //Application Code
                SqlParameter gr_a9sam = cmd.Parameters
                .AddWithValue("@gr_a9sam", DAL_GENERAL.setting_resturant.gr_a9sam);

                try
                {
                    conn.Open();

                    // The row count is not checked; true means the statement executed, even if
                    // PASS has no rows.
                    int row_count = (int)cmd.ExecuteNonQuery();

                    success = true;

                }
                catch (Exception)
                {
                    success = false;
                }
                finally
                {
                    // Closing the shared connection on every path lets the open-state guard pass
                    // on the next call.
                    DAL_GENERAL.DB_MAIN_CONNECTION.Close();

                }

            }

            return success;
        }

        /// <summary>
        /// تحديث رؤية العناصر الملحقة بالازرار

        /// </summary>
        /// <returns></returns>
        public static bool Setting_Resturant_Update(DataTable dt_permission)
        {
            // Replaces all button-level permission rows with the rows of dt_permission in one
            // transaction: the delete and every insert commit together, or on a SqlException none
            // of them take effect.
            bool success = false;
            using (SqlConnection conn = DAL_GENERAL.DB_MAIN_CONNECTION)
            {
                // Unlike the parameterless overload there is no open-state check before this call;
                // Open is called directly on the shared connection.
                conn.Open();
                SqlTransaction sqlTran = conn.BeginTransaction();

                try
                {
                    // Rows whose Button_Name is the empty string are kept, and so are rows where
                    // it is NULL, because NULL <> '' is not true in SQL; only rows naming a button
                    // are removed.
                    string query_delete = "DELETE FROM [Application_Forms_Permissions] WHERE [Button_Name] <> ''";

                    // The delete runs before the inserts under the same transaction, so a rollback
                    // restores the deleted rows along with removing any inserted ones.
                    SqlCommand com = new SqlCommand(query_delete, conn, sqlTran);
                    com.CommandType = CommandType.Text;
                    int row_count = (int)com.ExecuteNonQuery();


                    // An empty table commits the delete alone, leaving no button rows. Each
                    // DataRow must have all nine columns read below; a missing column throws
                    // ArgumentException from the indexer, which is not a SqlException.
                    foreach (DataRow row in dt_permission.Rows)
                    {
                        // The same insert text is used on each pass; a new command per row gets
                        // fresh parameters bound to the same connection and transaction.
                        string query_Insert = @"INSERT INTO [Application_Forms_Permissions]
                                  ([From_Date],[To_Date],[Date_Mode],[Form_Id],[Button_Name],[Button_Visible]
                                        ,[Button_New_Text],[Button_New_Location_X],[Button_New_Location_Y])

                                       VALUES(@From_Date,@To_Date,@Date_Mode,@Form_Id,@Button_Name,@Button_Visible
                                        ,@Button_New_Text,@Button_New_Location_X,@Button_New_Location_Y)";




                        SqlCommand cmd = new SqlCommand(query_Insert, conn, sqlTran);
                        cmd.CommandType = CommandType.Text;

                        // Values are passed as the DataRow cell objects themselves, so a DBNull
                        // cell is sent as SQL NULL.
                        SqlParameter sql_Form_Id = cmd.Parameters
                          .AddWithValue("@Form_Id", row["Form_Id"]);


                        cmd.Parameters
                            .AddWithValue("@From_Date", row["From_Date"]);

                        cmd.Parameters
                            .AddWithValue("@To_Date", row["To_Date"]);


                        cmd.Parameters
                            .AddWithValue("@Date_Mode", row["Date_Mode"]);

                        cmd.Parameters
                          .AddWithValue("@Button_Name", row["Button_Name"]);


                        cmd.Parameters
                            .AddWithValue("@Button_Visible", row["Button_Visible"]);

                        cmd.Parameters
                            .AddWithValue("@Button_New_Text", row["Button_New_Text"]);


                        cmd.Parameters
                          .AddWithValue("@Button_New_Location_X", row["Button_New_Location_X"]);

                        cmd.Parameters
                            .AddWithValue("@Button_New_Location_Y", row["Button_New_Location_Y"]);


                        int row_count_done = (int)cmd.ExecuteNonQuery();




                    }
                    // Commit runs only after every row has been inserted; a failure on the third
                    // row, for example, undoes the delete and the first two inserts.
                    sqlTran.Commit();

                    success = true;
                }
                catch (SqlException)
                {
                    // On SqlException the transaction is rolled back and success stays false; the
                    // exception is not rethrown.
                    sqlTran.Rollback();
                    conn.Close();
                }
                finally
                {
                    // Close runs again here on the same shared connection; closing an already
                    // closed SqlConnection has no effect.
                    DAL_GENERAL.DB_MAIN_CONNECTION.Close();

                }
            }


            // true only when the transaction committed.
            return success;
        }



    }
}
